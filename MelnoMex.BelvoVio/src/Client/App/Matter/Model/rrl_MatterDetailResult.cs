/*
 * A matter detail row that RvMatter.ApplyResult copies onto the matter's scalar fields, with
 * Family and Property going into RvMatterProperty and Country into RvCountry. On the matter,
 * LastUpdate and InProgress become nullable values.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class rrl_MatterDetailResult
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string MatterCateory { get; set; }
        public string MatterType { get; set; }
        public string Status { get; set; }
        public string FileLocation { get; set; }
        public decimal EstimatedCost { get; set; }
        public DateTime LastUpdate { get; set; }
        public bool InProgress { get; set; }
        public bool IsVIP { get; set; }
        public string State { get; set; }
        public string Family { get; set; }
        public string Property { get; set; }
        public string Country { get; set; }
        public string Owner { get; set; }
    }
}
