/*
 * Query-side counterpart of the command mediator. It gives the SingleInstanceFactory to the
 * Mediator base and names IDomainQueryHandler<,> as its open generic handler type.
 */
using System;
using MelnoMex.Common.Client.Commands;
using MelnoMex.Common.Client.Services;
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Client.Querys;

namespace MelnoMex.BelvoVio.Domain.Data.Querys
{
    public class BelvoVioQueryMediator : Mediator, IRvQueryMediator
    {
        public BelvoVioQueryMediator(SingleInstanceFactory singleInstanceFactory) : base(singleInstanceFactory)
        {
        }

        /// <summary>
        /// Returns the unbound generic type, so one mediator covers every query and result pair.
        /// </summary>
        public override Type Handles()
        {
            return typeof(IDomainQueryHandler<,>);
        }
    }
}
