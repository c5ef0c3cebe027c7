/*
 * Tenant-scoped event asking for an email to be sent, with recipients, sender, subject, body and
 * attachments. The tenant can be assigned after creation. The constructor sets a default sender,
 * empty copy and attachment arrays, and a new Guid. Attachments carry file metadata serialized
 * with its concrete type name.
 */
using System;
using Newtonsoft.Json;
using MelnoMex.Core.Interfaces.Events;
using MelnoMex.Interfaces.Client.IO;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.System
{
    public class EmailNotificationRequest : MelnoMexSystemEvent, ITenantDomainEvent, IRequireTenantContext
    {
        public string Tenant
        {
            get;
            set;
        }

        /// <summary>
        /// Reports whether Tenant passes the IsNullOrWhitespace check as false.
        /// </summary>
        public bool HasTenantSpecified()
        {
            return Tenant.IsNullOrWhitespace() == false;
        }

        public void AssignTenant(string tenant)
        {
            Tenant = tenant;
        }

        public string[] To
        {
            get;
            set;
        }

        public string From
        {
            get;
            set;
        }

        public string[] Cc
        {
            get;
            set;
        }

        public EmailAttachment[] Attachments
        {
            get;
            set;
        }

        public string[] Bcc
        {
            get;
            set;
        }

        public string Subject
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public EmailNotificationRequest()
        {
            From = "support@helpdesk.example";
            // Cc, Bcc and Attachments start as empty arrays. To stays null until assigned.
            Attachments = new EmailAttachment[0];
            Cc = new string[0];
            Bcc = new string[0];
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// JsonProperty lets the serializer fill the private setter, so a deserialized request
        /// keeps its stored id rather than a new one.
        /// </summary>
        [JsonProperty]
        public Guid Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Exposes the base Timestamp only through the ITenantDomainEvent interface.
        /// </summary>
        DateTime ITenantDomainEvent.Timestamp
        {
            get { return base.Timestamp; }
        }
    }

    public class EmailAttachment
    {
        /// <summary>
        /// Type names are written with the value so the concrete IAbstractFileMeta can be rebuilt
        /// on deserialization.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IAbstractFileMeta File
        {
            get;
            set;
        }

        /// <summary>
        /// Include keeps false in the output even where default values would otherwise be omitted.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool DeleteOnSend
        {
            get;
            set;
        }

        /// <summary>
        /// Attachments default to DeleteOnSend true unless false is passed.
        /// </summary>
        public EmailAttachment(bool deleteOnSend = true)
        {
            DeleteOnSend = deleteOnSend;
        }
    }
}
