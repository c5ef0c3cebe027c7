/*
 * One labelled value under a topic, with a data format string and a nullable date value and a
 * string value stored side by side.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjTopicData {
        String _Label;
        /// <summary>
        /// Nothing here links DataFormat to which of DateValue or StringValue is filled, so both
        /// can be set or both left empty.
        /// </summary>
        String _DataFormat;
        DateTime? _DateValue;
        String _StringValue;
        public int ID { get; set; }
        public String Label {
            get { return this._Label; }
            set { this._Label = value; }
        }
        public String DataFormat {
            get { return this._DataFormat; }
            set { this._DataFormat = value; }
        }
        public DateTime? DateValue {
            get { return this._DateValue; }
            set { this._DateValue = value; }
        }
        public String StringValue {
            get { return this._StringValue; }
            set { this._StringValue = value; }
        }
        public double SortOrder { get; set; }
    }
}
