namespace BelvoVio
{
    public enum ActionType
    {
        Timer,
        Timeslip,
        MatterNote,
        ClientNote,
        /// <summary>
        /// The trailing comma is allowed, and TimeslipRange has the value 4.
        /// </summary>
        TimeslipRange,
    }
}
