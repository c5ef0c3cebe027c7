/*
 * Data field descriptor created from a label only; Type, SortOrder and DataFormat have private
 * setters that are never assigned here, so they stay null.
 */
using System;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvDataField : IRvdDataField, IRvDataField
    {
        public string Label { get; private set; }
        public byte? Type { get; private set; }
        public int? SortOrder { get; private set; }
        public string DataFormat { get; private set; }

        public RvDataField(string label)
        {
            Label = label;
        }
    }
}
