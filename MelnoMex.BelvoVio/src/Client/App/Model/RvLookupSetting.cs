using System;

namespace MelnoMex.BelvoVio.Client.App.Model
{
    /// <summary>
    /// A firm lookup setting named by its Description; which of the values is used depends on the
    /// setting.
    /// </summary>
    public class RvLookupSetting
    {
        public string Description { get; private set; }
        public int? LookupSequence { get; private set; }
        public string StringValue { get; private set; }
        public bool? BoolValue { get; private set; }
        public DateTime? DateValue { get; private set; }
        public int? NumberValue { get; private set; }
        public string ImageValue { get; private set; }

        public RvLookupSetting(string description, int? lookupSequence, string stringValue, bool? boolValue, DateTime? dateValue, int? numberValue, string imageValue)
        {
            Update(description, lookupSequence, stringValue, boolValue, dateValue, numberValue, imageValue);
        }

        /// <summary>
        /// Replaces every value, so one left null here becomes null.
        /// </summary>
        public void Update(string description, int? lookupSequence, string stringValue, bool? boolValue, DateTime? dateValue, int? numberValue, string imageValue)
        {
            Description = description;
            LookupSequence = lookupSequence;
            StringValue = stringValue;
            BoolValue = boolValue;
            DateValue = dateValue;
            NumberValue = numberValue;
            ImageValue = imageValue;
        }
    }
}
