using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    /// <summary>
    /// Synchronised phone number, identified by its Type.
    /// </summary>
    public interface IRvdPhoneNumber : IRvPhoneNumber, IIdentifiable<string>
    {
        string Type { get; }

        /// <summary>
        /// Copies the number's parts from another number; Type stays.
        /// </summary>
        void Update(IRvPhoneNumber existing);

        void Apply(PhoneNumberUpdatedForParty changes);

        void Apply(OrganisationPhoneNumberUpdatedForParty changes);
    }
}
