/*
 * A user's reply to a UserInput, which is also a command result, linked back to the prompt through
 * the prompt's Id.
 */
using System;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Alerts
{
    public class UserAnswer : IUserAction, ICommandResult
    {
        public Guid InResponseTo { get; private set; }
        public CmdResult Result { get; private set; }
        public string Answer { get; private set; }

        public UserAnswer(UserInput question,string answer)
        {
            Answer = answer;
            // A null, empty or whitespace-only answer such as "  " gives Aborted; any other text
            // gives Valid.
            Result = string.IsNullOrWhiteSpace(answer)
                    ? CmdResult.Aborted
                    : CmdResult.Valid;
            InResponseTo = question.Id;
        }
    }
}
