using System;

namespace MelnoMex.BelvoVio.Domain.Client.Configuration
{
    /// <summary>
    /// The name a setting is stored and shown under when it differs from its property's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SettingName : Attribute
    {
        public string Name { get; set; }
    }
}
