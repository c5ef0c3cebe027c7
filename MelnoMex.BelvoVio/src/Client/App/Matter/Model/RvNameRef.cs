/*
 * Points to a name record by NameKey, with an optional type, client reference, matter name key and
 * sort order. The five-argument constructor calls the one-argument constructor for the key first.
 * Values left unset stay null, or zero for MatterNameKey.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    using System;

    public class RvNameRef
    {
        public string NameKey { get; private set; }

        public string Reference { get; private set; }

        /// <summary>
        /// Type is the only property with a public setter; the rest change only through
        /// constructors or SetClientReference.
        /// </summary>
        public string Type { get; set; }
        
        public int MatterNameKey { get; private set; }

        public Single? SortOrder { get; private set; }

        public RvNameRef() { }

        public RvNameRef(string nameKey)
        {
            NameKey = nameKey;
        }

        public RvNameRef(string nameKey, string type, string reference, int matterNameKey, Single? sortOrder) : this(nameKey)
        {
            MatterNameKey = matterNameKey;
            Type = type;
            Reference = reference;
            SortOrder = sortOrder;
        }

        /// <summary>
        /// With this constructor Type, Reference and SortOrder stay null.
        /// </summary>
        public RvNameRef(string nameKey, int matterNameKey)
        {
            NameKey = nameKey;
            MatterNameKey = matterNameKey;
        }

        public void SetClientReference(string reference)
        {
            Reference = reference;
        }
    }
}
