/*
 * Command-side mediator. It passes the injected SingleInstanceFactory to the Mediator base and,
 * through Handles, names IDomainCommandHandler<,> as the open generic handler type it works with.
 */
using System;
using MelnoMex.Common.Client.Commands;
using MelnoMex.BelvoVio.Client.Commands;

namespace MelnoMex.BelvoVio.Domain.Data.Commands
{
    public class BelvoVioCommandMediator : Mediator, IRvCommandMediator
    {
        public BelvoVioCommandMediator(SingleInstanceFactory singleInstanceFactory) : base(singleInstanceFactory)
        {
        }

        /// <summary>
        /// Returns the open generic definition, not a closed type, so any command and result
        /// pairing matches it.
        /// </summary>
        public override Type Handles()
        {
            return typeof(IDomainCommandHandler<,>);
        }
    }
}
