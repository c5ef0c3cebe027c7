/*
 * Backs a page that lets the user pick one timesheet activity or, in bulk mode, tick several and
 * save them. Configure runs before Show: it copies the Cfg into private fields and can seed
 * Activities from the names it is given. Show wires the commands and reacts to published user
 * actions and to filter and search changes. When nothing was seeded, Show also asks the timesheet
 * service for activities. Replies arrive on the timesheet subscription and pass through
 * RenderActivities, which merges them into _activitiesCache, rebuilds Activities and copies the
 * Favourites or All subset into ActivitiesToDisplay. Selection state sits in _selectedActivity or
 * _selectedActivities and is read again on every rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Component;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.Helpers;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVioApi.External;

namespace BelvoVio.Features.Timesheet.Timeslip
{
	public class SelectActivityPageModel : RxnViewModel, IViewModelWithCfg<SelectActivityPageModel.Cfg>
	{
		public enum ActivityFilter
		{
			Favourites,
			All
		}

		public class Cfg : PropertiesBasedCfg
		{
			public string SelectedActivity { get; set; }
			public string[] SelectedActivities { get; set; }
			public bool BulkSelection { get; set; }
			/// <summary>
			/// Any value set here is never read by this model.
			/// </summary>
			public ActivitySelectionType ActivityType { get; set; }
			public string[] Activities { get; set; }
			/// <summary>
			/// Matter and client lookups both default to true in the constructor; for non-LEAP
			/// sources each flag decides whether its own lookup is issued in Show.
			/// </summary>
			public bool MatterActivities { get; set; }
			public bool ClientActivities { get; set; }
			/// <summary>
			/// Zero means no matter; for LEAP sources, a non-zero value is passed to the lookup.
			/// </summary>
			public int MatterId { get; set; }
			public TimesheetActivity DefaultActivity { get; set; }
			/// <summary>
			/// Called with the pick before ActivitySelected is published. A picker given this is
			/// choosing a setting, so it also offers the Default entry (unless DefaultActivity is
			/// set), which the caller takes as "no activity". A callback cannot go in a URL.
			/// </summary>
			[Newtonsoft.Json.JsonIgnore]
			public Action<ActivitySelected> OnSelected { get; set; }

			public Cfg()
			{
				MatterActivities = ClientActivities = true;
			}
		}

		/// <summary>
		/// The placeholder entry a setting picker offers first; callers match it by StringValue.
		/// </summary>
		public static readonly TimesheetActivity Default = new TimesheetActivity { StringValue = "Default" };

		public class ActivitySelected : IUserAction
		{
			public TimesheetActivity Activity { get; set; }

			public ActivitySelected(TimesheetActivity activity)
			{
				Activity = activity;
			}
		}

		public class ActivityListSelected : IUserAction
		{
			public string[] Activities { get; set; }
		}

		public class CellSelected : IUserAction
		{
			public SelectActivityCellModel Activity { get; set; }
		}

		public class FavouriteActivity : IUserAction
		{
			public SelectActivityCellModel Activity { get; set; }
		}

		public class DefaultActivity : IAction
		{
			public TimesheetActivity Activity { get; private set; }

			public DefaultActivity(TimesheetActivity activity)
			{
				Activity = activity;
			}
		}

		/// <summary>
		/// The full list of cells, with the default entry first when one is set;
		/// ActivitiesToDisplay is always rebuilt from it.
		/// </summary>
		ObservableCollectionFast<SelectActivityCellModel> activities;
		public ObservableCollectionFast<SelectActivityCellModel> Activities
		{
			get { return activities; }
			private set
			{
				if (object.Equals(Activities, value))
					return;
				activities = value;
				OnPropertyChanged();
			}
		}

		ObservableCollectionFast<SelectActivityCellModel> activitiesToDisplay;
		public ObservableCollectionFast<SelectActivityCellModel> ActivitiesToDisplay
		{
			get { return activitiesToDisplay; }
			private set
			{
				if (object.Equals(ActivitiesToDisplay, value))
					return;
				activitiesToDisplay = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Sorted, name-deduplicated union of every list rendered so far, kept before the search
		/// filter and without the default entry, so replies from separate lookups build up over
		/// time.
		/// </summary>
		private TimesheetActivity[] _activitiesCache;

		string searchFilter;
		public string SearchFilter
		{
			get { return searchFilter; }
			set
			{
				if (string.Equals(searchFilter, value, StringComparison.Ordinal))
					return;
				searchFilter = value;
				OnPropertyChanged();
			}
		}

		string toolbarText;
		public string ToolbarText
		{
			get { return toolbarText; }
			private set
			{
				if (string.Equals(toolbarText, value, StringComparison.Ordinal))
					return;
				toolbarText = value;
				OnPropertyChanged();
			}
		}

		bool shouldShowFilterSelection;
		public bool ShouldShowFilterSelection
		{
			get { return shouldShowFilterSelection; }
			set
			{
				if (shouldShowFilterSelection == value)
					return;
				shouldShowFilterSelection = value;
				OnPropertyChanged();
			}
		}

		bool isLookingUpActivities;
		public bool IsLookingUpActivities
		{
			get { return isLookingUpActivities; }
			set
			{
				if (isLookingUpActivities == value)
					return;
				isLookingUpActivities = value;
				OnPropertyChanged();
			}
		}

		bool bulkSelection;
		public bool BulkSelection
		{
			get { return bulkSelection; }
			set
			{
				if (bulkSelection == value)
					return;
				bulkSelection = value;
				OnPropertyChanged();
			}
		}

		bool matterActivities;
		public bool MatterActivities
		{
			get { return matterActivities; }
			set
			{
				if (matterActivities == value)
					return;
				matterActivities = value;
				OnPropertyChanged();
			}
		}

		bool clientActivities;
		public bool ClientActivities
		{
			get { return clientActivities; }
			set
			{
				if (clientActivities == value)
					return;
				clientActivities = value;
				OnPropertyChanged();
			}
		}

		private string _selectedActivity;
		private string[] _selectedActivities;
		private TimesheetActivity _defaultActivity;
		private Action<ActivitySelected> _onSelected;

		ActivityFilter statusFilter;
		public ActivityFilter StatusFilter
		{
			get { return statusFilter; }
			set
			{
				if (statusFilter == value)
					return;
				statusFilter = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The choices offered to the filter picker, in display order; a new array is built on each
		/// read.
		/// </summary>
		public object[] StatusFilterTypes => new object[] { ActivityFilter.Favourites, ActivityFilter.All };

		ICommand activitySelectedCommand;
		public ICommand ActivitySelectedCommand
		{
			get { return activitySelectedCommand; }
			private set
			{
				if (Equals(activitySelectedCommand, value))
					return;
				activitySelectedCommand = value;
				OnPropertyChanged();
			}
		}

		ICommand favouriteCommand;
		public ICommand FavouriteCommand
		{
			get { return favouriteCommand; }
			private set
			{
				if (Equals(favouriteCommand, value))
					return;
				favouriteCommand = value;
				OnPropertyChanged();
			}
		}

		ICommand saveCommand;
		public ICommand SaveCommand
		{
			get { return saveCommand; }
			private set
			{
				if (Equals(saveCommand, value))
					return;
				saveCommand = value;
				OnPropertyChanged();
			}
		}

		int matterId;
		public int MatterId
		{
			get { return matterId; }
			set
			{
				if (matterId == value)
					return;
				matterId = value;
				OnPropertyChanged();
			}
		}

		#region Constructor ***************************************	
		public SelectActivityPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
			// Required for the page to know what the title should be.
			PageTitle = "Select Activity";
			// The starting filter comes from the user setting, but Configure may force All.
			StatusFilter = _app.Settings.ShouldShowFavouriteActivitiesFirst ? ActivityFilter.Favourites : ActivityFilter.All;
			ActivitiesToDisplay = new ObservableCollectionFast<SelectActivityCellModel>();
			ShouldShowFilterSelection = true;
		}

		public void Configure(Cfg cfg)
		{
			_selectedActivity = cfg.SelectedActivity;
			// The copy gets Id -1, which FavouriteCommand treats as not favouritable.
			_defaultActivity = cfg.DefaultActivity == null ? null : new TimesheetActivity {StringValue = cfg.DefaultActivity.StringValue, Id = -1};
			_onSelected = cfg.OnSelected;
			if (_defaultActivity == null && _onSelected != null)
				_defaultActivity = new TimesheetActivity {StringValue = Default.StringValue, Id = -1};
			_selectedActivities = cfg.SelectedActivities;
			MatterActivities = cfg.MatterActivities;
			ClientActivities = cfg.ClientActivities;
			MatterId = cfg.MatterId;
			// BulkSelection has not yet been set from this cfg here, so on a fresh model this
			// branch always runs. A supplied list of two or more names then shows everything and
			// hides the filter picker.
			if (!BulkSelection)
			{
				if (cfg.Activities?.Length > 1)
				{
					StatusFilter = ActivityFilter.All;
					ShouldShowFilterSelection = false;
				}
			}
			BulkSelection = cfg.BulkSelection;

			ToolbarText = BulkSelection ? "Save" : "";

			// Cells built from plain names carry no Id. Their selected flag comes from the bulk
			// list when one is given; otherwise it comes from equality with the single selected
			// name.
			if (cfg.Activities != null)
			{
				if (cfg.SelectedActivities != null)
				{
					Activities = new ObservableCollectionFast<SelectActivityCellModel>(cfg.Activities.Select((activity) => new SelectActivityCellModel(
						new TimesheetActivity { StringValue = activity },
						cfg.SelectedActivities.Contains(activity))
					));
				}
				else
				{
					Activities = new ObservableCollectionFast<SelectActivityCellModel>(cfg.Activities.Select((activity) => new SelectActivityCellModel(
						new TimesheetActivity { StringValue = activity },
						activity == _selectedActivity)
					));
				}

				switch (StatusFilter)
				{
					case ActivityFilter.Favourites:
						ActivitiesToDisplay.ClearAndAddRange(Activities.Where(t => t.IsFavourite));
						break;
					case ActivityFilter.All:
						ActivitiesToDisplay.ClearAndAddRange(Activities);
						break;
				}
			}
		}

		public override IDisposable Show()
		{
			CompositeDisposable cd = new CompositeDisposable();
			// Publishes the current bulk list. The BulkSelection reaction is passed as the second
			// argument, which ties this command to that flag.
			SaveCommand = _publish.OnExecute(_ => new ActivityListSelected { Activities = _selectedActivities},
			     this.OnReaction(p => p.BulkSelection, true));

			ActivitySelectedCommand = _publish.OnExecute(activity =>
			{
			    var cell = (SelectActivityCellModel) activity;
			    // In single mode the callback from Cfg runs before the returned action is
			    // published.
			    if (!BulkSelection)
			    {
			        var selected = new ActivitySelected(cell.Activity);
			        _onSelected?.Invoke(selected);
			        return selected;
			    }
				// cell.IsSelected still holds the state before this tap, so the name is added when
				// it was unticked and removed when it was ticked. The removal drops every copy of
				// the name.
				if (!cell.IsSelected)
				{
					_selectedActivities = _selectedActivities.Concat(new[] {cell.Activity.StringValue}).ToArray();
				}
				else
				{
					_selectedActivities = _selectedActivities.Where(s => s != cell.Activity.StringValue).ToArray();
				}
			    // CellSelected triggers a re-render, and IsSelected then rebuilds each cell's flag
			    // from the updated list.
			    return new CellSelected { Activity = cell };
			});

			FavouriteCommand = _publish.OnExecute(activity =>
			{
			    var cell = (SelectActivityCellModel) activity;
			    // The default entry (Id -1) never toggles, but the action is still published.
			    if (cell.Activity.Id != -1)
					cell.IsFavourite = !cell.IsFavourite;
			    return new FavouriteActivity {Activity = cell};
			});
			

			this.OnReactionTo<FavouriteActivity>()
				.UpdateUIWith(cmd =>
				{
					// Makes the next RenderActivities call do nothing except clear the flag, so
					// the list rebuilt just below is not replaced by that render.
					_stopRerender = true;
					Favourite(cmd.Activity.Activity, cmd.Activity.IsFavourite);
					// Each assignment raises PropertyChanged, first with null and then with a
					// fresh collection, so bound views drop the old collection.
					ActivitiesToDisplay = null;
					ActivitiesToDisplay = new ObservableCollectionFast<SelectActivityCellModel>();
					switch (StatusFilter)
					{
						case ActivityFilter.Favourites:
							ActivitiesToDisplay.ClearAndAddRange(Activities.Where(t => t.IsFavourite));
							break;
						case ActivityFilter.All:
							ActivitiesToDisplay.ClearAndAddRange(Activities);
							break;
					}
				})
				.Until(OnError)
				.DisposedBy(cd);

			this.OnReactionTo(p => p.StatusFilter)
			    .UpdateUIWith(s =>
			    {
			        ActivitiesToDisplay = null;
					ActivitiesToDisplay = new ObservableCollectionFast<SelectActivityCellModel>();
					if (Activities == null)
						return;
			        switch (StatusFilter)
			        {
			            case ActivityFilter.Favourites:
							// Unlike the other rebuilds, this Favourites view also keeps the "No
							// Activity Selected" entry.
							ActivitiesToDisplay.AddRange(Activities.Where(t => t.IsFavourite || t.Activity.StringValue == "No Activity Selected"));
			                break;
			            case ActivityFilter.All:
			                ActivitiesToDisplay.AddRange(Activities);
			                break;
			        }
			    })
				.Until(OnError)
				.DisposedBy(cd);

			this.OnReactionTo<CellSelected>()
				.UpdateUIWith(cell => RenderActivities(CachedActivities()))
				.Until(OnError)
				.DisposedBy(cd);

			// Typing is throttled to half a second of quiet, then rendered on the UI thread from
			// the cache, so the search needs no new lookup.
			this.OnReaction(p => p.SearchFilter, false)
				.Throttle(TimeSpan.FromSeconds(0.5))
				.ObserveOn(RxRvApp.UIScheduler)
				.Do(_ => RenderActivities(CachedActivities()))
				.Until(OnError)
				.DisposedBy(cd);

			this.OnReactionTo<DefaultActivity>(RxRvApp.UIScheduler)
				.Do(a =>
				{
					OnVerbose("Got activity {0}, {1}", a.Activity.StringValue, Activities == null);
					// The new instance has no Id. When Activities exists, a cell for it is put in
					// front of the current list.
					_defaultActivity = new TimesheetActivity { StringValue = a.Activity.StringValue };
					if (Activities != null)
						if (Activities.Count == 0 || Activities[0].Activity != _defaultActivity)
							Activities.Insert(0, CreateActivityItemFrom(_defaultActivity));
				})
				.Until(OnError)
				.DisposedBy(cd);
			
			// Listens before the lookups below are issued, so a quick reply is not missed; results
			// are rendered one at a time on the UI thread.
			_app.Timesheet.TimesheetSubscription
				.Where(s => s is TimesheetActivitiesQuery)
				.UpdateUIWith(s =>
				{
					var activitiesQuery = s as TimesheetActivitiesQuery;
					RenderActivities(activitiesQuery.TimesheetActivities.Activities.ToList());
				})
				.Until(OnError)
				.DisposedBy(cd);

			// Initial population
			if(!Activities.AnyItems())
			{
				// LEAP issues a single lookup, scoped to the matter when one is set. Other sources
				// issue up to two lookups, and each reply merges into the cache.
				if (_app.Settings.SourceSystem == SourceSystemKeys.LEAP)
				{
					if (MatterId != 0)
						_app.Timesheet.LookupTimesheetActivities(false, MatterId);
					else
						_app.Timesheet.LookupTimesheetActivities(false);
				}
				else
				{
					if (MatterActivities)
						_app.Timesheet.LookupTimesheetActivities();
					if (ClientActivities)
						_app.Timesheet.LookupTimesheetActivities(true);	
				}
				
			}	
			

			return cd;
		}

		/// <summary>
		/// Prefers the cache. Before the first render it falls back to the cells' activities, minus
		/// the default entry, which is matched by reference.
		/// </summary>
		private List<TimesheetActivity> CachedActivities()
		{
			return _activitiesCache?.ToList()
				?? Activities?.Select(c => c.Activity).Where(a => a != _defaultActivity).ToList();
		}

		private SelectActivityCellModel CreateActivityItemFrom(TimesheetActivity activity)
		{
			return new SelectActivityCellModel(activity, IsSelected(activity));
		}

        /// <summary>
        /// Example: cache [A, C] and incoming [B, A] merge to [B, A, A, C], keep the first of each
        /// name to give [B, A, C], then sort to [A, B, C]. Incoming items therefore win over cached
        /// ones with the same name.
        /// </summary>
        private void RenderActivities(List<TimesheetActivity> activities)
        {
	        if (activities == null)
		        activities = new List<TimesheetActivity>();
            if (!_stopRerender)
            {
                activities.AddRange(_activitiesCache ?? new TimesheetActivity[0]);
                activities = activities.GroupBy(a => a.StringValue).Select(a => a.FirstOrDefault()).OrderBy(a => a?.StringValue).ToList();
                // The cache is stored before the search filter runs, so clearing the search brings
                // every item back.
                _activitiesCache = activities.ToArray();

                var cellModels = SearchFilter.HasValue()
                    ? activities.Filter(SearchFilter, o => o.StringValue)
                        .Select(o => new SelectActivityCellModel(o, IsSelected(o))).ToList()
                    : activities.Select(o => new SelectActivityCellModel(o, IsSelected(o))).ToList();

                // The default entry goes first and is never subject to the search filter.
                if (_defaultActivity != null)
                {
	                cellModels.Insert(0, CreateActivityItemFrom(_defaultActivity));
                }

                Activities = new ObservableCollectionFast<SelectActivityCellModel>(cellModels);

                switch (StatusFilter)
                {
                    case ActivityFilter.Favourites:
                        ActivitiesToDisplay.ClearAndAddRange(Activities.Where(t => t.IsFavourite));
                        break;
                    case ActivityFilter.All:
                        ActivitiesToDisplay.ClearAndAddRange(Activities);
                        break;
                }
            }

            // Reset on every call, so a single favourite toggle suppresses exactly one render.
            _stopRerender = false;
        }

        private bool IsSelected(TimesheetActivity activity)
        {
            // A bulk list, when present, decides by name alone; otherwise the single selected
            // value is compared with the activity.
            if (_selectedActivities != null)
            {
                return activity != null && _selectedActivities.Contains(activity.StringValue);
            }

            return activity != null && (activity.Id.Equals(_selectedActivity) || activity.StringValue == _selectedActivity);
        }

		private bool _stopRerender;

		/// <summary>
		/// Sends the new favourite state to the timesheet service, skipping activities whose Id is
		/// 0.
		/// </summary>
		private void Favourite(TimesheetActivity activity, bool shouldFavourite)
		{
			if (activity.Id != 0)
				_app.Timesheet.FavouriteActivity(activity.Id.GetValueOrDefault(), shouldFavourite);

		}
		#endregion

	}
}
