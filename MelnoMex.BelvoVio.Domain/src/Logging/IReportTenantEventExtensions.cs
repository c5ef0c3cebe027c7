/*
 * Extension methods that wire status streams together. ReportsWith forwards errors, output and
 * working state from one context into another. ReportTo sends all three to a single callback. Each
 * returns a CompositeDisposable, and disposing it removes every subscription it made.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using MelnoMex.Interfaces.Client.Logging;
using MelnoMex.BelvoVio.Domain.Client;

namespace MelnoMex.BelvoVio.Domain.Logging
{
    public static class IReportTenantEventExtensions
    {
        #region connecting tenant events across contexts

        public static IDisposable ReportsWith(this IReportDomainStatus context,
                                              IReportDomainStatus another)
        {
            var disposer = new CompositeDisposable();
            context.Errors.Subscribe(another.Errors).DisposedBy(disposer);
            context.Output.Subscribe(another.Output).DisposedBy(disposer);
            // The cast selects the IReportWorkingStatus overload, so IsWorking is forwarded
            // instead of this method calling itself.
            context.ReportsWith((IReportWorkingStatus)another).DisposedBy(disposer);
            return disposer;
        }

        public static IDisposable ReportsWith(this IReportWorkingStatus context,
                                              IReportWorkingStatus another)
        {
            var disposer = new CompositeDisposable();
            // Skip(1) drops the first IsWorking value, so only values after it reach the target.
            context.IsWorking.Skip(1).Subscribe(another.IsWorking).DisposedBy(disposer);
            return disposer;
        }

        #endregion

        #region event helpers

        public static IDisposable ReportTo(this IReportDomainStatus context, Action<object> action)
        {
            var disposer = new CompositeDisposable();
            context.Errors.Subscribe(action).DisposedBy(disposer);
            context.Output.Subscribe(action).DisposedBy(disposer);
            // The first IsWorking value is skipped here too. Each later bool is boxed and passed
            // to the same action as errors and output.
            context.IsWorking.Skip(1).Subscribe((Action<bool>)(b => action(b))).DisposedBy(disposer);
            return disposer;
        }

        #endregion

    }
}
