namespace MelnoMex.Interfaces.Client.Events
{
    /// <summary>
    /// An event raised by something the user did on a screen (a tap, a choice, an answer).
    /// </summary>
    public interface IUserAction : IAction
    {
    }
}
