using System;
using System.Windows.Input;

namespace MelnoMex.Common.Client.Reactions.Commanding
{
    /// <summary>
    /// A command whose ability to execute follows an observable; disposing it stops following.
    /// </summary>
    public interface IRxnCommand : ICommand, IDisposable
    {
    }
}
