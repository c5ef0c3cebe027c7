/*
 * Action that carries the details for composing an email: an address, a subject, and the matter
 * and party it relates to.
 */
using System;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.BelvoVio_Mobile
{
    public class EmailEvent : IAction
    {
        public String EmailAddress { get; set; }

        public String Subject { get; set; }

        public MatterSummary Matter { get; set; }

        public PartySummary Party { get; set; }
    }
}
