/*
 * An organisation reference that also holds the organisation's client contacts, each found by name
 * key when added and by matter name key when removed. The parameterless constructor leaves
 * ClientContacts null, so contact methods need one of the other constructors. The single-string
 * constructor fills only CompanyNameOrNameKey and leaves the inherited NameKey null, while the
 * five-argument one fills the inherited fields and leaves CompanyNameOrNameKey null.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    using System;
    using System.Linq;

    public class RvOrganisationRef : RvNameRef
    {
        public string CompanyNameOrNameKey { get; private set; }

        public RvIndividualRef[] ClientContacts { get; private set; }

        public RvOrganisationRef() { }

        public RvOrganisationRef(string companyNameOrNameKey)
        {
            CompanyNameOrNameKey = companyNameOrNameKey;
            ClientContacts = new RvIndividualRef[0];
        }

        /// <summary>
        /// Returns the contact that already has this name key, ignoring the matterNameKey argument
        /// in that case; otherwise it appends a new contact with both keys.
        /// </summary>
        public RvIndividualRef GetOrCreateClientContact(string nameKey, int matterNameKey)
        {
            var client = ClientContacts.FirstOrDefault(i => i.NameKey == nameKey);
            if (client != null) return client;

            var c = new RvIndividualRef(nameKey, matterNameKey);
            ClientContacts = ClientContacts.Union(new[] {c}).ToArray();

            return c;
        }

        /// <summary>
        /// Finds the first contact with the matter name key and throws when there is none. Removal
        /// builds a new array without that contact.
        /// </summary>
        public void RemoveContact(int matterNameKey)
        {
            var target = ClientContacts.FirstOrDefault(i => i.MatterNameKey == matterNameKey);
            if(target == null)
                throw new Exception("No Contact key:'{0}'".FormatWith(matterNameKey));

            ClientContacts = ClientContacts.Except(new[] { target }).ToArray();
        }

        public RvOrganisationRef(string nameKey, string type, string reference, int matterNameKey, Single? sortOrder) : base(nameKey, type, reference, matterNameKey, sortOrder)
        {
            ClientContacts = new RvIndividualRef[0];
        }
    }
}
