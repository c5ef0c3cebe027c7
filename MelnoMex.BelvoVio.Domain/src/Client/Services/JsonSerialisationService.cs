using System;
using MelnoMex.Core.Interfaces.Serialisation;
using MelnoMex.BelvoVio.Domain.Events;
using Newtonsoft.Json;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// JSON as the part's messages are written (TenantDomainEventExtensions.DefaultSettings), for
    /// the tenant configuration client's bodies and answers.
    /// </summary>
    public class JsonSerialisationService : ISerialisationService
    {
        public string Serialise(object value)
        {
            return JsonConvert.SerializeObject(value, TenantDomainEventExtensions.DefaultSettings);
        }

        public object Deserialise(string text, Type type)
        {
            return text.FromJson(type);
        }
    }
}
