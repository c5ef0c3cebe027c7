/*
 * Record of one named setting: its string value, whether it may be overridden, and an Exception
 * text.
 */
using System;
using MelnoMex.BelvoVio.Client.Querys;

namespace MelnoMex.BelvoVio.Client.App
{
    public class SettingMeta
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public bool CanOverride { get; set; }

        public string Exception { get; set; }
    }
}
