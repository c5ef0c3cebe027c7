using System;

namespace MelnoMex.Interfaces.Client
{
    /// <summary>
    /// The outcome of a command, tied to it by its id.
    /// </summary>
    public interface ICommandResult
    {
        Guid InResponseTo { get; }
        CmdResult Result { get; }
    }
}
