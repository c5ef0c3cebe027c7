using System;
using Newtonsoft.Json;

namespace MelnoMex.Common.Client.Serialisation
{
    /// <summary>
    /// Reads a property declared as an interface (or base) as the concrete class T, so JSON can
    /// be turned back into an object; writing is left to the default serializer.
    /// </summary>
    public class ConcreteTypeConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType.IsAssignableFrom(typeof(T));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return serializer.Deserialize<T>(reader);
        }

        public override bool CanWrite { get { return false; } }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException("ConcreteTypeConverter only reads");
        }
    }
}
