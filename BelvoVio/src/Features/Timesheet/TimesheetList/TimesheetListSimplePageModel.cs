/*
 * Extends the timesheet list so that choosing an entry opens that entry's timeslip in the timeslip
 * page for editing.
 */
using System;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Models.User;
using Splat;

// ReSharper disable once CheckNamespace
namespace BelvoVio.Features.Timesheet.TimesheetList
{
    public class TimesheetListSimplePageModel : TimesheetListPageModel
    {
        public TimesheetListSimplePageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
        }

        public override IDisposable Show()
        {
            // The base Show runs first and its disposable is returned unchanged, so
            // TimesheetSelected is replaced after the base setup.
            var disp = base.Show();

            // The selected item is cast to TimesheetCellModel, so any other item type throws
            // InvalidCastException. IsCreateMode false opens the existing timeslip instead of a
            // new one.
            TimesheetSelected = _publish
                .OnExecute(selected => _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg
                {
                    IsCreateMode = false,
                    Timeslip = ((TimesheetCellModel)selected).Timeslip
                }));

            return disp;
        }
    }
}
