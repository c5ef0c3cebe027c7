/*
 * A user action with no data, so only its type carries meaning.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Alerts
{
    public class ConnectivityNotification : IUserAction
    {
    }
}
