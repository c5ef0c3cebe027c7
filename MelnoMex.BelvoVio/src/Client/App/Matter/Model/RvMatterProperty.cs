/*
 * Carries a matter's stage, FIRB flag, family, property and property label, and exposes them
 * through the two interfaces it implements. The parameterised constructor sets every value except
 * Id, which stays 0. FIRB is nullable, so an unknown value remains null.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;
using MelnoMex.BelvoVio.Domain.Shared.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvMatterProperty : IRvdMatterProperty, IRvMatterProperty
    {
        public int Id { get; private set; }

        public string Stage { get; private set; }

        public bool? FIRB { get; private set; }

        public string Family { get; private set; }

        public string Property { get; private set; }

        public string PropertyLabel { get; private set; }

        public RvMatterProperty() { }

        public RvMatterProperty(string stage, bool? firb, string family, string property, string propertyLabel)
        {
            Stage = stage;
            FIRB = firb;
            Family = family;
            Property = property;
            PropertyLabel = propertyLabel;
        }
    }
}
