/*
 * Delegate signatures for one-way string notifications and for string requests answered with a
 * string.
 */
namespace MelnoMex.AutoUpdate.Interface
{
    using System;

    [Serializable]
    public delegate void AppEvent(string message);

    [Serializable]
    public delegate string AppEventWithResponse(string message);
}
