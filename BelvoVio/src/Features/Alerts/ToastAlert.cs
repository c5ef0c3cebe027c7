/*
 * A toast user action that holds a title, content, a log level, an optional click event and a
 * display duration. All of these are fixed at construction.
 */
using MelnoMex.Core.Interfaces.Logging;
using MelnoMex.Interfaces.Client.Events;
using System;

namespace BelvoVio.Features.Alerts
{
    public class ToastAlert : IUserAction
    {
        public string Title { get; private set; }
        public string Content { get; private set; }
        public LogLevel Level { get; private set; }
        public IEvent OnClick { get; private set; }
        public TimeSpan Duration { get; private set; }

        public ToastAlert() { }

        public ToastAlert(
            string title,
            string content,
            LogLevel level,
            TimeSpan? duration = null,
            IEvent onClick = null)
        {
            Title = title;
            Content = content;
            Level = level;
            OnClick = onClick;
            // Leaving out the duration gives five seconds. The parameterless constructor skips
            // this line, so its Duration stays TimeSpan.Zero.
            Duration = duration ?? TimeSpan.FromSeconds(5);
        }
    }
}
