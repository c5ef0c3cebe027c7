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
        /// <summary>
        /// An action recorded without a type; added last so the values above stay as stored.
        /// </summary>
        None,
    }
}
