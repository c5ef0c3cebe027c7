using System;

namespace MelnoMex.Common.Client
{
    /// <summary>
    /// Argument checks that stop a call early with the caller's own message.
    /// </summary>
    public static class Ensure
    {
        public static void NotNull(object value, string message)
        {
            if (value == null) throw new ArgumentNullException(nameof(value), message);
        }
    }
}
