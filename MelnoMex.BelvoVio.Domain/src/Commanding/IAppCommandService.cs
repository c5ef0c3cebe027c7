/*
 * Runs a command string against a route and streams back its results.
 */
using System;
using MelnoMex.Interfaces.Client;

namespace MelnoMex.BelvoVio.Domain.Commanding
{
    public interface IAppCommandService
    {
        IObservable<CommandResult> ExecuteCommand(string route, string command);
    }
}
