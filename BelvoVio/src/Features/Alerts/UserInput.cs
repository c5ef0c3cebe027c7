/*
 * A free-text prompt that is also a unique event. Its enter callback can still be replaced after
 * construction.
 */
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Events;
using System;

namespace BelvoVio.Features.Alerts
{
    public class UserInput : IUserAction, IUniqueEvent
    {
        public Guid Id { get; private set; }
        public string Title { get; private set; }
        public string Content { get; private set; }

        public Action<string> OnEnterAction { get; set; }

        public UserInput(string content, string title = "Please enter...", Action<string> onEnterAction = null)
        {
            // Each instance gets a new Guid, so a UserAnswer can name exactly this prompt in
            // InResponseTo.
            Id = Guid.NewGuid();
            Title = title;
            Content = content;
            OnEnterAction = onEnterAction;
        }
    }
}
