/*
 * Backs the Defaults settings page. It copies the app's stored settings into bindable properties,
 * writes the user's changes back to those settings, and offers commands that open child selection
 * pages. Show wires all of this up. Every subscription goes into one CompositeDisposable, which is
 * returned, so disposing it stops the page reacting. Values flow in from Settings.Stream. Changes
 * flow back out through toggle reactions, selection events from child pages, or callbacks handed
 * to those pages. Each recognised selection event also pops the child page off the navigation
 * stack.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using Autofac;
using Autofac.Core;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Common;
using BelvoVio.Controls;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Matters.MatterList;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using MelnoMex.Common.Client.Reactive;

namespace BelvoVio.Features.Settings
{
   public class DefaultSettingsPageModel : RxnViewModel
   {
      /// <summary>
      /// Each member's name is what gets stored in DefaultHomePage. The declaration order gives the
      /// ints used as the selection page's DefaultValue: Home is 0 and Timesheet is 1.
      /// </summary>
      public enum HomePageList
      {
         Home,
         Timesheet,
      }

      private string _defaultTimePeriod;

      public string DefaultTimePeriod
      {
         get => _defaultTimePeriod;
         // Only the settings stream in Show sets this, so the page can never edit it directly.
         private set
         {
            // The static string.Equals handles nulls on either side, and an unchanged value raises
            // no change notification.
            if (string.Equals(_defaultTimePeriod, value))
               return;
            _defaultTimePeriod = value;
            OnPropertyChanged();
         }
      }

      private string _defaultMatter;

      /// <summary>
      /// Holds the default matter's file number, or null when no default matter is stored.
      /// </summary>
      public string DefaultMatter
      {
         get => _defaultMatter;
         private set
         {
            if (string.Equals(_defaultMatter, value))
               return;
            _defaultMatter = value;
            OnPropertyChanged();
         }
      }

      private string _phoneDefaultActivity;

      /// <summary>
      /// Holds the activity's StringValue, or null when phone calls have no default activity.
      /// </summary>
      public string PhoneDefaultActivity
      {
         get => _phoneDefaultActivity;
         set
         {
            if (string.Equals(_phoneDefaultActivity, value))
               return;
            _phoneDefaultActivity = value;
            OnPropertyChanged();
         }
      }

      private string _emailDefaultActivity;

      /// <summary>
      /// Holds the activity's StringValue, or null when emails have no default activity.
      /// </summary>
      public string EmailDefaultActivity
      {
         get => _emailDefaultActivity;
         set
         {
            if (string.Equals(_emailDefaultActivity, value))
               return;
            _emailDefaultActivity = value;
            OnPropertyChanged();
         }
      }

      private bool _showFavouriteActivitiesFirst;

      /// <summary>
      /// The settings stream and the user both set this. The equality guard stops a notification
      /// when the stream re-sends a value that hasn't changed.
      /// </summary>
      public bool ShouldShowFavouriteActivitiesFirst
      {
         get => _showFavouriteActivitiesFirst;
         set
         {
            if (_showFavouriteActivitiesFirst == value)
               return;
            _showFavouriteActivitiesFirst = value;
            OnPropertyChanged();
         }
      }

      private bool _showFavouriteMattersFirst;

      public bool ShouldShowFavouriteMattersFirst
      {
         get => _showFavouriteMattersFirst;
         set
         {
            if (_showFavouriteMattersFirst == value)
               return;
            _showFavouriteMattersFirst = value;
            OnPropertyChanged();
         }
      }

      private bool _useSkypeForBusiness;

      public bool UseSkypeForBusiness
      {
         get => _useSkypeForBusiness;
         set
         {
            if (_useSkypeForBusiness == value)
               return;
            _useSkypeForBusiness = value;
            OnPropertyChanged();
         }
      }

      private string _timeCaptureMode;

      /// <summary>
      /// Holds the TimeMode name as text, produced by ToString in the settings stream.
      /// </summary>
      public string TimeCaptureMode
      {
         get => _timeCaptureMode;
         private set
         {
            if (string.Equals(_timeCaptureMode, value))
               return;
            _timeCaptureMode = value;
            OnPropertyChanged();
         }
      }

      private string _homePage;

      /// <summary>
      /// Receives DefaultHomePage from the settings stream. The stored setting changes only through
      /// SetHomePageCommand's enum selection.
      /// </summary>
      public string HomePage
      {
         get => _homePage;
         set
         {
            if (string.Equals(_homePage, value))
               return;
            _homePage = value;
            OnPropertyChanged();
         }
      }

      private bool _displayNotesOnTimesheet;

      /// <summary>
      /// Written back to the settings' ShowNoteOnTimeslip by the reaction in Show.
      /// </summary>
      public bool DisplayNotesOnTimesheet
      {
         get => _displayNotesOnTimesheet;
         set
         {
            if (_displayNotesOnTimesheet == value)
               return;
            _displayNotesOnTimesheet = value;
            OnPropertyChanged();
         }
      }

      private ICommand _defaultMatterCommand;

      /// <summary>
      /// All the commands are null until Show assigns them.
      /// </summary>
      public ICommand DefaultMatterCommand
      {
         get => _defaultMatterCommand;
         set
         {
            // Equals(object, object) compares the two commands, so assigning the same instance
            // again raises no notification.
            if (Equals(_defaultMatterCommand, value))
               return;
            _defaultMatterCommand = value;
            OnPropertyChanged();
         }
      }

      private ICommand _defaultActivityCommand;

      public ICommand DefaultActivityCommand
      {
         get => _defaultActivityCommand;
         private set
         {
            if (Equals(_defaultActivityCommand, value))
               return;
            _defaultActivityCommand = value;
            OnPropertyChanged();
         }
      }

      private ICommand _summaryLayoutCommand;

      public ICommand SummaryLayoutCommand
      {
         get => _summaryLayoutCommand;
         private set
         {
            if (Equals(_summaryLayoutCommand, value))
               return;
            _summaryLayoutCommand = value;
            OnPropertyChanged();
         }
      }

      private ICommand _setDefaultTimePeriodCommand;

      public ICommand SetDefaultTimePeriodCommand
      {
         get => _setDefaultTimePeriodCommand;
         private set
         {
            if (Equals(_setDefaultTimePeriodCommand, value))
               return;
            _setDefaultTimePeriodCommand = value;
            OnPropertyChanged();
         }
      }

      private ICommand _setDefaultPhoneActivityCommand;

      public ICommand SetDefaultPhoneActivityCommand
      {
         get => _setDefaultPhoneActivityCommand;
         private set
         {
            if (Equals(_setDefaultPhoneActivityCommand, value))
               return;
            _setDefaultPhoneActivityCommand = value;
            OnPropertyChanged();
         }
      }

      private ICommand _setDefaultEmailActivityCommand;

      public ICommand SetDefaultEmailActivityCommand
      {
         get => _setDefaultEmailActivityCommand;
         private set
         {
            if (Equals(_setDefaultEmailActivityCommand, value))
               return;
            _setDefaultEmailActivityCommand = value;
            OnPropertyChanged();
         }
      }

      private ICommand _setHomePageCommand;

      public ICommand SetHomePageCommand
      {
         get => _setHomePageCommand;
         private set
         {
            if (Equals(_setHomePageCommand, value))
               return;
            _setHomePageCommand = value;
            OnPropertyChanged();
         }
      }

      private ICommand _timeCaptureCommand;

      public ICommand TimeCaptureCommand
      {
         get => _timeCaptureCommand;
         private set
         {
            if (Equals(_timeCaptureCommand, value))
               return;
            _timeCaptureCommand = value;
            OnPropertyChanged();
         }
      }

      /// <summary>
      /// Compares the build's app type with the mobile type each time it is read.
      /// </summary>
      public bool IsMobile => AppConst.AppVersion == AppType.Mobile;

      /// <summary>
      /// Sets only the title. All subscriptions and commands are created in Show, so bindings to
      /// the commands see null until Show runs.
      /// </summary>
      public DefaultSettingsPageModel(AppController app,INavigationService<IRxnPageModel> nav) : base(app, nav)
      {
         PageTitle = "Defaults";
      }

      /// <summary>
      /// Each call builds new commands and a new set of subscriptions. The disposable returned by
      /// an earlier call should be disposed first, or both sets will react to the same events.
      /// </summary>
      public override IDisposable Show()
      {
         var disp = new CompositeDisposable();
         // Matched against the event's exact runtime type with Contains, so a subclass of one of
         // these events would not count.
         var eventsThatAreUserSelections = new[] {
            typeof(RvEnumSelectionPageModel.EnumSelected),
            typeof(SelectActivityPageModel.ActivitySelected),
            typeof(MattersListPageModel.MatterSelected),
         };
         // When a child page reports a user selection, the current page is popped and the result
         // of Pop is published. The Where clause keeps other reactions from closing pages.
         this
             .OnReaction()
             .Where(e => eventsThatAreUserSelections.Contains(e.GetType()))
             .Do(e => _publish(_nav.Pop()))
             .Until(OnError)
             .DisposedBy(disp);
         this
             .OnReactionTo<DefaultTimePeriodPageModel.DefaultTimePeriodChanged>()
             .Do(d =>
                  {
                     // The cast truncates fractional minutes; for example, a duration of 90.5
                     // minutes is stored as 90.
                     _app.Settings.DefaultDurationMinutes = (int)d.Duration.TotalMinutes;
                     _app.Settings.DefaultDurationUnits = d.Units;
                  }
             )
             .Until(OnError)
             .DisposedBy(disp);
         // Writes each value of the toggle to settings as it arrives.
         this
             .OnReaction( s => s.ShouldShowFavouriteActivitiesFirst)
             .Do(v => _app.Settings.ShouldShowFavouriteActivitiesFirst = v)
             .Until(OnError)
             .DisposedBy(disp);
         this
             .OnReaction(s => s.ShouldShowFavouriteMattersFirst)
             .Do(v => _app.Settings.ShouldShowFavouriteMattersFirst = v)
             .Until(OnError)
             .DisposedBy(disp);
         this
             .OnReaction(s => s.UseSkypeForBusiness)
             .Do(v => _app.Settings.UseSkypeForBusiness = v)
             .Until(OnError)
             .DisposedBy(disp);
         this
             .OnReactionTo<MattersListPageModel.MatterSelected>()
             .Do(v => _app.Settings.DefaultMatter = v.Matter.Id == -1 ? null : v.Matter)
             .Until(OnError)
             .DisposedBy(disp);

         TimeCaptureCommand = _publish.OnExecute(a => _nav.Push<RvEnumSelectionPageModel,RvEnumSelectionPageModel.Cfg>(new RvEnumSelectionPageModel.Cfg()
         {
             Title = "Time Capture",
             DefaultValue = (int)_app.Settings.TimeCaptureMode,
             EnumType = typeof(TimeMode),
             ExcludedValues = new System.Collections.Generic.List<object>{ TimeMode.Both }
         }));

         DefaultMatterCommand = _publish.OnExecute(a => _nav.Push<MattersListTabbedPageModel,
                                                          MattersListPageModel.Cfg>(new MattersListPageModel.Cfg()
                                                                                    {
                                                                                       ForSettings = true
                                                                                    }));

         // HomePageList has no Favourites member, so a stored "Favourites" maps to Home before
         // parsing. Enum.Parse throws if the stored name is null or matches no member of
         // HomePageList.
         SetHomePageCommand = _publish.OnExecute(a => _nav.Push<RvEnumSelectionPageModel, RvEnumSelectionPageModel.Cfg>(
                                                         new RvEnumSelectionPageModel.Cfg()
                                                         {
                                                            Title = "Default Home Page",
                                                            DefaultValue = ((int)(Enum.Parse(typeof(HomePageList), _app.Settings.DefaultHomePage == "Favourites" ? "Home" : _app.Settings.DefaultHomePage))),
                                                            EnumType = typeof(HomePageList)
                                                         }));

         SetDefaultTimePeriodCommand =
            _publish.OnExecute(a => _nav.Push<DefaultTimePeriodPageModel, DefaultTimePeriodPageModel.Cfg>(
                              new DefaultTimePeriodPageModel.Cfg()
                              {
                                 InitialDurationMins = _app.Settings.DefaultDurationMinutes,
                                 InitialDurationUnits = _app.Settings.DefaultDurationUnits,
                                 TimeCaptureMode = _app.Settings.TimeCaptureMode,
                                 MinutesPerUnit = _app.Settings.MinutesInUnit()
                              }
                           ));

         // Both enum selection reactions receive every EnumSelected event. Filtering on EnumType
         // stops a home-page choice from being cast to TimeMode, and the other way round.
         this
             .OnReactionTo<RvEnumSelectionPageModel.EnumSelected>()
             .Where(s => s.Selection.EnumType == typeof(TimeMode))
             .Do(s => _app.Settings.TimeCaptureMode = (TimeMode)s.Selection.Result)
             .Until(OnError)
             .DisposedBy(disp);

         // Stores the member name rather than the number; for example, a Result of 1 is stored as
         // "Timesheet".
         this
             .OnReactionTo<RvEnumSelectionPageModel.EnumSelected>()
             .Where(s => s.Selection.EnumType == typeof(HomePageList))
             .Do(s => _app.Settings.DefaultHomePage = Enum.GetName(typeof(HomePageList),s.Selection.Result))
             .Until(OnError)
             .DisposedBy(disp);

         this
             .OnReaction(s => s.DisplayNotesOnTimesheet)
             .Do(v => _app.Settings.ShowNoteOnTimeslip = v)
             .Until(OnError)
             .DisposedBy(disp);

         // The choice comes back through the OnSelected callback in the config, not through a
         // reaction here. The child page starts on the current default's StringValue, or null when
         // none is set.
         SetDefaultPhoneActivityCommand =
            _publish.OnExecute(a => _nav.Push<SelectActivityPageModel, SelectActivityPageModel.Cfg>(
                              new SelectActivityPageModel.Cfg()
                              {
                                 SelectedActivity = _app.Settings.PhoneCallDefaultActivity?.StringValue,
                                 OnSelected = s =>
                                 {
                                    OnVerbose("Got new activity {0}", s.Activity.StringValue);
                                    // Picking the page's Default entry clears the setting to null.
                                    // Any other activity is stored as it is.
                                    _app.Settings.PhoneCallDefaultActivity =
                                       s.Activity.StringValue == SelectActivityPageModel.Default.StringValue ? null : s.Activity;
                                 }
                              }));

         // Works like the phone command, but reads and writes the email default activity.
         SetDefaultEmailActivityCommand =
            _publish.OnExecute(a => _nav.Push<SelectActivityPageModel, SelectActivityPageModel.Cfg>(
                              new SelectActivityPageModel.Cfg()
                              {
                                 SelectedActivity = _app.Settings.EmailDefaultActivity?.StringValue,
                                 OnSelected = s =>
                                 {
                                    OnVerbose("Got new activity {0}", s.Activity.StringValue);
                                    // Matching the Default entry's StringValue clears the setting
                                    // to null.
                                    _app.Settings.EmailDefaultActivity =
                                       s.Activity.StringValue == SelectActivityPageModel.Default.StringValue ? null : s.Activity;
                                 }
                              }));

         // Copies each settings value that reaches the UI into the bindable properties. The
         // equality checks in the setters keep re-sent values from raising change notifications.
         _app
            .Settings.Stream
            .UpdateUIWith(settings =>
            {
               HomePage = settings.DefaultHomePage;
               TimeCaptureMode = settings.TimeCaptureMode.ToString();
               DefaultMatter = settings.DefaultMatter?.FileNumber;
               ShouldShowFavouriteActivitiesFirst = settings.ShouldShowFavouriteActivitiesFirst;
               ShouldShowFavouriteMattersFirst = settings.ShouldShowFavouriteMattersFirst;
               PhoneDefaultActivity = settings.PhoneCallDefaultActivity?.StringValue;
               EmailDefaultActivity = settings.EmailDefaultActivity?.StringValue;
               // These two lines read _app.Settings rather than the settings object passed into
               // this lambda.
               DisplayNotesOnTimesheet = _app.Settings.ShowNoteOnTimeslip;
               UseSkypeForBusiness = _app.Settings.UseSkypeForBusiness;

               // In Duration mode the minutes are shown as a time; for example, 90 minutes becomes
               // TimeSpan 01:30:00, formatted with AppConst.TimeFormatString. In any other mode
               // the raw unit count is shown, such as "6".
               if (settings.TimeCaptureMode == TimeMode.Duration)
                  DefaultTimePeriod = TimeSpan.FromMinutes(settings.DefaultDurationMinutes).ToString(AppConst.TimeFormatString);
               else
                  DefaultTimePeriod = settings.DefaultDurationUnits.ToString();
            })
            .Until(OnError)
            .DisposedBy(disp);
         
        // The caller owns this disposable, and disposing it ends every subscription made above.
        return disp;

      }
   }
}
