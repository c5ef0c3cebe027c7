/*
 * Tenant event asking for a client document to be sent, identified by document id, optional matter
 * id and user id. Two such events are equal when those three values match.
 */
using System;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration.Events
{
    public class SendClientDocumentToFirmEvent : TenantDomainEvent
    {
        public SendClientDocumentToFirmEvent()
        {
        }

        public SendClientDocumentToFirmEvent(string tenant)
            : base(tenant)
        {
        }

        public int DocumentId
        {
            get;
            set;
        }
        public int? MatterId
        {
            get;
            set;
        }

        public Guid UserId
        {
            get;
            set;
        }

        /// <summary>
        /// Tenant is not compared, so the same document, matter and user under two tenants count as
        /// equal. MatterId null equals null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is SendClientDocumentToFirmEvent)
            {
                var other = obj as SendClientDocumentToFirmEvent;
                return DocumentId == other.DocumentId && MatterId == other.MatterId && UserId == other.UserId;
            }
            // Objects of other types fall back to the base equality.
            return base.Equals(obj);
        }

    }
}
