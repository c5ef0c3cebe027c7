/*
 * A user action that carries an error message; the parameterless constructor leaves Content null.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Alerts
{
    public class AppError : IUserAction
    {
        public string Content { get; private set; }

        public AppError() { }
        public AppError(string content)
        {
            Content = content;
        }
    }
}
