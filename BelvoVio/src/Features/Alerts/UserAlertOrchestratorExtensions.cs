/*
 * Maps a log level to a toast colour: Error gives IndianRed, Debug DarkOrange, Warning Tan, and
 * every other level Beige.
 */
using System.Drawing;
using MelnoMex.Core.Interfaces.Logging;

namespace BelvoVio.Features.Alerts
{
    public static class UserAlertOrchestratorExtensions
    {
        public static Color ToToastLevel(this LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Error: return Color.IndianRed;
                case LogLevel.Debug: return Color.DarkOrange;
                case LogLevel.Warning: return Color.Tan;
                default: return Color.Beige;
            }
        }
    }
}
