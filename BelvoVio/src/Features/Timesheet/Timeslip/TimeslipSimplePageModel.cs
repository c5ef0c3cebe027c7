/*
 * Adds a list of selectable activities to the timeslip page model. Configure stores the list and
 * passes the other settings to the base. Show wires an activity picker only when the list has
 * items.
 */
using System;

using MelnoMex.Common.Client.Reactions.Commanding;

using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Timesheet;


namespace BelvoVio.Features.Timesheet.Timeslip
{
	public class TimeslipSimplePageModel : TimeslipPageModel, IViewModelWithCfg<TimeslipSimplePageModel.SimpleCfg>
	{
		private string[] _Activities;
		public string[] Activities
		{
			get => _Activities;
			set
			{
				// Arrays compare by reference here, so a new array with the same entries still
				// raises a change.
				if (Equals(Activities, value)) return;
				_Activities = value;
				OnPropertyChanged(nameof(Activities));
			}
		}


		public TimeslipSimplePageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav) { }


		public new void Configure(SimpleCfg cfg)
		{
			Activities = cfg.Activities;
			base.Configure(cfg);
		}

		public override IDisposable Show()
		{
			var disposesOnHide = base.Show();

			if (Activities.AnyItems())
			{
				// The picker gets the full list and the current selection's text, or null when
				// nothing is selected.
				ActivityCommand = _publish.OnExecute(_ => _nav.Push<SelectActivityPageModel, SelectActivityPageModel.Cfg>(
					new SelectActivityPageModel.Cfg
					{
						Activities = Activities,
						SelectedActivity = SelectedActivity?.StringValue,
					}));
			}

			return disposesOnHide;
		}


		public new class SimpleCfg : TimeslipPageModel.Cfg
		{
			public string[] Activities { get; set; }
		}
	}
}
