/*
 * Extends the time-selection page so that picking a time also saves it as the default duration and
 * closes the page, with both subscriptions ended by one disposable.
 */
using System;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public class SaveOnSelectTimePageModel : SelectTimePageModel
    {
        public SaveOnSelectTimePageModel(
            AppController app,
            INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
        }

        public override IDisposable Show()
        {
            // Adding base.Show() here means that disposing the returned composite also ends the
            // base page's subscriptions.
            var disposable = new System.Reactive.Disposables.CompositeDisposable
            {
                base.Show()
            };

            // The total minutes are truncated by the int cast, so 90.5 minutes is stored as 90.
            // The settings write happens before the pop.
            this.OnReactionTo<TimeSelected>()
                .Do(selected => _app.Settings.DefaultDurationMinutes = (int)selected.Time.TotalMinutes)
                .Do(_ => _publish(_nav.Pop(false)))
                .Until(OnError)
                .DisposedBy(disposable);

            return disposable;
        }
    }
}
