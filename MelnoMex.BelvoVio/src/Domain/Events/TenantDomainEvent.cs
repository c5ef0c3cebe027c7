/*
 * A base for domain events tied to a tenant, plus the Json.NET settings and helpers that rebuild
 * such events from stored records. FromDataRecord deserializes a record's EventMessage column into
 * the calling event's own runtime type, then sets the tenant from the record's database name. Each
 * new instance gets a fresh Id and a local-time Timestamp. Deserialized JSON can overwrite both,
 * since the resolver allows private setters.
 */
using System;
using MelnoMex.Interfaces.Client.Data;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using Newtonsoft.Json;

namespace MelnoMex.BelvoVio.Domain.Events
{
    public class TenantDomainEvent : ITenantDomainEvent
    {
        public string Tenant { get; protected set; }

        public Guid Id { get; private set; }

        public DateTime Timestamp { get; private set; }

        public TenantDomainEvent()
        {
            Id = Guid.NewGuid();
            Timestamp = DateTime.Now;
        }

        public TenantDomainEvent(string tenant)
        {
            Tenant = tenant;
            Id = Guid.NewGuid();
            Timestamp = DateTime.Now;
        }

        public bool HasTenantSpecified()
        {
            return !string.IsNullOrWhiteSpace(Tenant);
        }

        /// <summary>
        /// Unlike AssignTenantR, this replaces an existing tenant as long as the new one is not
        /// blank.
        /// </summary>
        public void AssignTenant(string tenant)
        {
            if (string.IsNullOrWhiteSpace(tenant))
            {
                throw new Exception("Cannot assign this event a null tenant");
            }

            Tenant = tenant;
        }

        public virtual IEvent FromDataRecord(IDataRecordWithContext record)
        {
            if (record.Data["EventMessage"] == null) throw new NullReferenceException("The record 'EventMessage' is null in IDataRecordWithContext");
            if (record.Database == null) throw new NullReferenceException("The 'Database' value is null in IDataRecordWithContext");

            // The result has the calling instance's concrete type, so a subclass gets its own type
            // back; the calling instance itself is not changed.
            var evt = record.Data["EventMessage"].ToString().FromJson(GetType()) as ITenantDomainEvent;

            if (evt == null)
                throw new NullReferenceException("Failed to convert the event message to the type '{0}'".FormatWith(GetType().Name));

            // Removes "collaborate-" or "Collaborate-" wherever it appears in the database name,
            // so "collaborate-tenant1" gives the tenant "tenant1".
            evt.AssignTenant(record.Database.Replace("collaborate-", "").Replace("Collaborate-", ""));

            return evt;
        }
    }

    public static class TenantDomainEventExtensions
    {
        public static JsonSerializerSettings DefaultSettings = new JsonSerializerSettings
        {
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            // This allows us to get the concrete type back
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new NonPublicPropertiesResolver()
        };

        /// <summary>
        /// Marks each property readable or writable when it has any getter or setter, private ones
        /// included, so private setters on events are filled during deserialization.
        /// </summary>
        public class NonPublicPropertiesResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var prop = base.CreateProperty(member, memberSerialization);

                var pi = member as System.Reflection.PropertyInfo;
                if (null != pi)
                {
                    prop.Readable = (pi.GetMethod != null);
                    prop.Writable = (pi.SetMethod != null);
                }

                return prop;
            }
        }

        /// <summary>
        /// With no target type, the result's type comes only from a $type entry in the JSON;
        /// without one, Json.NET returns a generic JSON object.
        /// </summary>
        public static object FromJson(this string json, Type targetType)
        {
            if (targetType != null)
                return JsonConvert.DeserializeObject(json, targetType, DefaultSettings);
            else
                return JsonConvert.DeserializeObject(json, DefaultSettings);
            
        }

        public static bool HasTenantSpecified(this ITenantDomainEvent @event)
        {
            return !string.IsNullOrWhiteSpace(@event.Tenant);
        }


        public static T AssignTenantR<T>(this T @event, string tenant) where T : ITenantDomainEvent
        {
            if (string.IsNullOrWhiteSpace(tenant))
            {
                throw new Exception("Cannot assign this event a null tenant");
            }

            // Assigning the same tenant again is allowed; only a different tenant on an event that
            // already has one throws.
            if (@event.HasTenantSpecified() && (tenant != @event.Tenant))
            {
                throw new Exception(string.Format("Tenant of '{0}' already assigned. Cannot change tenant of an event, only assign one", @event.Tenant));
            }


            @event.AssignTenant(tenant);


            return @event;
        }


        /// <summary>
        /// Assigns the tenant and returns the same object so calls can be chained.
        /// </summary>
        public static T ForTenant<T>(this T context, string tenant) where T : IRequireTenantContext
        {
            context.AssignTenant(tenant);

            return context;
        }
    }
}
