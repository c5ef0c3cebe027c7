/*
 * A user action with no members, so only its type carries meaning.
 */
using Autofac;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.Reactive;

namespace BelvoVio.Features.Gestures
{
    public class ShakeGesture : IUserAction
    {

    }
}
