/*
 * Json.NET converter, used only for RemoteCommandEvent, that reads either form into that event.
 * CanWrite is false, so Json.NET writes the type with its default serialisation and WriteJson is
 * not called.
 */
using System;
using MelnoMex.Core.Interfaces.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MelnoMex.Common.Client.IoC
{
    /// <summary>
    /// Reads a remote command sent as its bare name ("ReconnectAndLog", any case) or as an
    /// object with an Action.
    /// </summary>
    public class SystemCommandCreationConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(RemoteCommandEvent);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Null) return null;
            if (token.Type == JTokenType.String)
                return new RemoteCommandEvent { Action = (SystemCommand)Enum.Parse(typeof(SystemCommand), token.Value<string>(), true) };

            var command = new RemoteCommandEvent();
            // Populating an instance made here, instead of deserialising, fills the object's
            // properties without invoking this converter again for the same object.
            serializer.Populate(token.CreateReader(), command);
            return command;
        }

        public override bool CanWrite { get { return false; } }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException("SystemCommandCreationConverter only reads");
        }
    }
}
