/*
 * Email view model keyed by Type through GetId. It can be filled from an RjEmailAddress, copied
 * from another IRvdEmail, or given a new address alone; its setters are internal.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RvEmail : IRvdEmail, IRvEmail {
        public string EmailAddress { get; internal set; }
        public string Type { get; internal set; }
        public RvEmail(string type, string address = null) {
            EmailAddress = address;
            Type = type;
        }
        public RvEmail() {
        }

        public void ApplyResult(RjEmailAddress result) {
            EmailAddress = result.Email;
            Type = result.Type;
        }

        /// <summary>
        /// Changes only the address and keeps Type, so the entry's lookup key stays the same.
        /// </summary>
        public void Assign(string newAddress) {
            EmailAddress = newAddress;
        }

        public string GetId() {
            return Type;
        }

        public void Change(IRvdEmail another) {
            EmailAddress = another.EmailAddress;
            Type = another.Type;
        }
    }
}
