/*
 * Describes one column of the matter summary grid: its key, title, SortOrder position, width,
 * locked and visible flags, and the DataType it shows.
 */
using BelvoVio.Controls;

namespace MelnoMex.BelvoVio.Client.App.User.Model
{
    public class MatterSummaryColumnConfiguration
    {
        public MatterSummaryColumnConfiguration()
        {
        }

        public string Key { get; set; }

        public string Title { get; set; }

        public int SortOrder { get; set; }

        public float ColumnWidth { get; set; }

        public bool IsLocked { get; set; }

        public bool IsVisible { get; set; }

        public DataType DataType { get; set; }
    }
}
