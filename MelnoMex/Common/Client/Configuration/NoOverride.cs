using System;

namespace MelnoMex.Common.Client.Configuration
{
    /// <summary>
    /// Marks a setting a user or role may not override.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NoOverride : Attribute
    {
    }
}
