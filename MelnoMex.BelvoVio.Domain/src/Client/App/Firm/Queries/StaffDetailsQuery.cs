namespace MelnoMex.BelvoVio.Domain.Client.App.Firm.Queries
{
    /// <summary>
    /// What a staff list shows: the staff whose names match Filter (all when empty).
    /// </summary>
    public class StaffDetailsQuery
    {
        public string Filter { get; set; }

        public StaffDetailsQuery()
        {
        }

        public StaffDetailsQuery(string filter)
        {
            Filter = filter;
        }
    }
}
