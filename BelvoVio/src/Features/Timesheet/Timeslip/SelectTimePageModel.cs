/*
 * Drives a page where the user picks a duration either as hours and minutes or as a count of
 * units, keeping the hour, minute, text, unit and label properties in step before the chosen time
 * is published. Configure seeds the time and mode from a Cfg, and Show is expected to follow it.
 * Show wires reactions to TimeChanged and ChangeMode actions and to edits of TimeText, Units and
 * UnitsString, all disposed through the CompositeDisposable it returns. Most paths end in one of
 * the two SyncAllSelectTimePropertiesTo overloads, which rewrite every derived property at once.
 * DontUpdateTime is shared state that tells the TimeText reaction to skip one change made by code
 * rather than typed by the user.
 */
using System;
using System.Diagnostics.Contracts;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Windows.Input;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Common;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.Timeslip
{
  public class SelectTimePageModel : RxnViewModel, IViewModelWithCfg<SelectTimePageModel.Cfg>
  {
    TimeSpan currentTimeSpan;
    public TimeSpan CurrentTimeSpan
    {
      get { return currentTimeSpan; }
      private set
      {
        // Every setter in this class returns early on an equal value, so no change notification is
        // raised for a value that did not change; this keeps the syncs that write many properties
        // at once from notifying redundantly.
        if( TimeSpan.Equals( currentTimeSpan, value ) )
          return;

        currentTimeSpan = value;
        OnPropertyChanged();
      }
    }

    bool showUnits;
    public bool ShowUnits
    {
      get { return showUnits; }
      private set
      {
        if( showUnits == value )
          return;

        showUnits = value;
        OnPropertyChanged();
      }
    }

    bool unitsMode;
    public bool UnitsMode
    {
      get { return unitsMode; }
      private set
      {
        if( unitsMode == value )
          return;

        unitsMode = value;
        OnPropertyChanged();
      }
    }

    bool canSelectTimeMode;
    public bool CanSelectTimeMode
    {
      get { return canSelectTimeMode; }
      private set
      {
        if( canSelectTimeMode == value )
          return;

        canSelectTimeMode = value;
        OnPropertyChanged();
      }
    }

    int minuteInterval;
    public int MinuteInterval
    {
      get { return minuteInterval; }
      private set
      {
        if( minuteInterval == value )
          return;

        minuteInterval = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Has no backing field; CurrentHour's setter raises its change notification so bindings to it
    /// refresh together with the hour.
    /// </summary>
    public int CurrentHourPlusOne => CurrentHour + 1;

    int currentHour;
    public int CurrentHour
    {
      get { return currentHour; }
      set
      {
        if( currentHour == value )
          return;

        currentHour = value;
        OnPropertyChanged( nameof( CurrentHourPlusOne ) );
        OnPropertyChanged();
      }
    }

    int currentMinute;
    public int CurrentMinute
    {
      get { return currentMinute; }
      set
      {
        if( currentMinute == value )
          return;

        currentMinute = value;
        OnPropertyChanged();
      }
    }

    string totalUnitsLabelText;
    public string TotalUnitsLabelText
    {
      get { return totalUnitsLabelText; }
      private set
      {
        if( String.Equals( totalUnitsLabelText, value, StringComparison.Ordinal ) )
          return;

        totalUnitsLabelText = value;
        OnPropertyChanged();
      }
    }

    string totalTimeLabelText;
    public string TotalTimeLabelText
    {
      get { return totalTimeLabelText; }
      private set
      {
        if( String.Equals( totalTimeLabelText, value, StringComparison.Ordinal ) )
          return;

        totalTimeLabelText = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Show reads this once as the starting mode of the ChangeMode stream; the ChangeMode reaction
    /// does not write it back, so later mode switches leave it unchanged.
    /// </summary>
    TimeMode timeSelectMode;
    public TimeMode TimeSelectMode
    {
      get { return timeSelectMode; }
      set
      {
        if( timeSelectMode == value )
          return;

        timeSelectMode = value;
        OnPropertyChanged();
      }
    }

    object[] selectionModes;
    public object[] SelectionModes
    {
      get { return selectionModes; }
      set
      {
        // Equals here compares array references, so assigning a new array with the same items
        // still raises a notification; the same holds for the two lists below.
        if( Equals( SelectionModes, value ) )
          return;

        selectionModes = value;
        OnPropertyChanged();
      }
    }

    List<int> hours;
    public List<int> Hours
    {
      get { return hours; }
      set
      {
        if( Equals( Hours, value ) )
          return;

        hours = value;
        OnPropertyChanged();
      }
    }

    List<int> minutes;
    public List<int> Minutes
    {
      get { return minutes; }
      set
      {
        if( Equals( Minutes, value ) )
          return;

        minutes = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Raw text from the units entry; its reaction in SetupModeSelection parses it into Units.
    /// </summary>
    string unitsString;
    public string UnitsString
    {
      get { return unitsString; }
      set
      {
        if( String.Equals( unitsString, value, StringComparison.Ordinal ) )
          return;

        unitsString = value;
        OnPropertyChanged();
      }
    }

    int units;
    public int Units
    {
      get { return units; }
      set
      {
        if( units == value )
          return;

        units = value;
        OnPropertyChanged();
      }
    }

    int unitsPerHour;
    public int UnitsPerHour
    {
      get { return unitsPerHour; }
      set
      {
        if( unitsPerHour == value )
          return;

        unitsPerHour = value;
        OnPropertyChanged();
      }
    }

    bool forAndroid;
    public bool ForAndroid
    {
      get { return forAndroid; }
      set
      {
        if( forAndroid == value )
          return;

        forAndroid = value;
        OnPropertyChanged();
      }
    }

    bool forWindows;
    public bool ForWindows
    {
      get { return forWindows; }
      set
      {
        if( forWindows == value )
          return;

        forWindows = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// One-shot guard: each SyncAllSelectTimePropertiesTo raises it, and the TimeText reaction,
    /// when it sees it raised, lowers it and skips parsing that one change.
    /// </summary>
    bool dontUpdateTime;
    public bool DontUpdateTime
    {
      get { return dontUpdateTime; }
      set
      {
        if( dontUpdateTime == value )
          return;

        dontUpdateTime = value;
        OnPropertyChanged();
      }
    }

    string placeholder;
    public string Placeholder
    {
      get { return placeholder; }
      set
      {
        if( String.Equals( placeholder, value, StringComparison.Ordinal ) )
          return;

        placeholder = value;
        OnPropertyChanged();
      }
    }

    string timeText;
    public string TimeText
    {
      get { return timeText; }
      set
      {
        if( String.Equals( timeText, value, StringComparison.Ordinal ) )
          return;

        timeText = value;
        OnPropertyChanged();
      }
    }

    ICommand doneCommand;
    public ICommand DoneCommand
    {
      get { return doneCommand; }
      private set
      {
        if( Equals( doneCommand, value ) )
          return;

        doneCommand = value;
        OnPropertyChanged();
      }
    }

    ICommand timeSelectModeChanged;
    public ICommand TimeSelectModeChanged
    {
      get { return timeSelectModeChanged; }
      private set
      {
        if( Equals( timeSelectModeChanged, value ) )
          return;

        timeSelectModeChanged = value;
        OnPropertyChanged();
      }
    }

    ICommand quickMinuteCommand;
    public ICommand QuickMinuteCommand
    {
      get { return quickMinuteCommand; }
      private set
      {
        if( Equals( quickMinuteCommand, value ) )
          return;

        quickMinuteCommand = value;
        OnPropertyChanged();
      }
    }

    ICommand quickHourCommand;
    public ICommand QuickHourCommand
    {
      get { return quickHourCommand; }
      private set
      {
        if( Equals( quickHourCommand, value ) )
          return;

        quickHourCommand = value;
        OnPropertyChanged();
      }
    }

    ICommand unitsChangedCommand;
    public ICommand UnitsChangedCommand
    {
      get { return unitsChangedCommand; }
      private set
      {
        if( Equals( unitsChangedCommand, value ) )
          return;

        unitsChangedCommand = value;
        OnPropertyChanged();
      }
    }

    ICommand timeSelectedCommand;
    public ICommand TimeSelectedCommand
    {
      get { return timeSelectedCommand; }
      private set
      {
        if( Equals( timeSelectedCommand, value ) )
          return;

        timeSelectedCommand = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// BaseTime seeds the shown time; a non-null SelectionMode fixes the mode and turns off mode
    /// choosing.
    /// </summary>
    public class Cfg : PropertiesBasedCfg
    {
      public TimeSpan BaseTime { get; set; }
      public TimeMode? SelectionMode { get; set; }
    }

    public SelectTimePageModel( AppController app, INavigationService<IRxnPageModel> nav ) : base( app, nav )
    {
      ForAndroid = Device.OS == TargetPlatform.Android;
      ForWindows = Device.OS == TargetPlatform.WinPhone || 
        Device.OS == TargetPlatform.Windows;
      // Android and iOS get "Select To Change"; every other platform gets "Enter Units".
      Placeholder = ForAndroid || Device.OS == TargetPlatform.iOS ?
        "Select To Change" :
        "Enter Units";
        
      PageTitle = "Select Time";
      CanSelectTimeMode = true;

      // Copied once at construction; the UnitsString reaction reads the setting directly instead
      // of this property.
      UnitsPerHour = _app.Settings.UnitsPerHour;

      // With a tenant mode of Both the user may pick Duration or Units; otherwise the single
      // TimeCaptureMode setting is the only option offered.
      if( _app.Settings.TenantTimeCaptureMode == TimeMode.Both )
        SelectionModes = new object[] {
          TimeMode.Duration,
          TimeMode.Units
        };
      else
        SelectionModes = new object[] {
          _app.Settings.TimeCaptureMode
        };
    }

    public void Configure( Cfg cfg )
    {
      // CalculateDisplay reads CanSelectTimeMode, so a configured mode keeps ShowUnits false in
      // Duration mode.
      if (cfg.SelectionMode != null)
      {
        CanSelectTimeMode = false;
      }

      // Nothing parses the TimeText set below before Show, so the guard the sync raises is
      // lowered again; left raised, it would discard the user's first time edit.
      SyncAllSelectTimePropertiesTo( cfg.BaseTime );
      UpdateLabels();
      // Two-digit hours and minutes, e.g. a base time of 90 minutes gives "01:30".
      TimeText = string.Format("{0:D2}:{1:D2}", CurrentTimeSpan.Hours, CurrentTimeSpan.Minutes);
      DontUpdateTime = false;
      // Set last and read by Show as the first mode, so Configure must run before Show for the
      // configured mode to shape the display; without one the app setting is used.
      TimeSelectMode = cfg.SelectionMode ?? _app.Settings.TimeCaptureMode;
    }

    public override IDisposable Show()
    {
      // Collects every subscription made in Show; disposing the returned value tears them all down
      // together.
      var onHide = new CompositeDisposable();

      SetupTimeSelection( onHide );

      SetupModeSelection( onHide );

      // A positive duration yields TimeSelected; zero (or anything not above zero minutes) yields
      // a UserError with the zero-time message instead.
      DoneCommand = _publish.OnExecute<IEvent>( _ =>
        CurrentTimeSpan.TotalMinutes > 0 ? (IEvent)new TimeSelected( CurrentTimeSpan ) : new UserError( AppResources.ZeroTimeErrorMessage ) );

      return onHide;
    }

    void SetupModeSelection( CompositeDisposable onHide )
    {
      // Hours are 0 to 23; minutes step by the interval setting, e.g. an interval of 15 gives 0,
      // 15, 30, 45.
      MinuteInterval = _app.Settings.TimeSelectionMinuteInterval;

      Hours = new List<int>();

      Minutes = new List<int>();

      for( var hour = 0; hour < 24; hour++ ) Hours.Add( hour );

      for( var minute = 0; minute < 60; minute += MinuteInterval ) Minutes.Add( minute );

      // A null parameter parses as "0" and Convert.ToInt32 of null gives 0, so it yields
      // TimeChanged(0); text that is not an integer yields null instead of an event. "12" gives
      // TimeChanged(12), handled by the Units branch in SetupTimeSelection.
      UnitsChangedCommand = _publish.OnExecute<TimeChanged>( text =>
      {
        var units = 1;

        if( !Int32.TryParse( text == null ? "0" : text.ToString(), out units ) )
          return null;

        units = Convert.ToInt32( text );

        return new TimeChanged( units );
      } );

      // StartWith emits the mode current at Show so the display flags are set at once; each later
      // ChangeMode action re-runs CalculateDisplay on the UI scheduler.
      this.OnReactionTo<ChangeMode>( RxRvApp.UIScheduler )
        .Select( m => m.Mode )
        .StartWith( TimeSelectMode )
        .Do( next => CalculateDisplay( next ) )
        .Until( OnError )
        .DisposedBy( onHide );

      // Integer division against UnitsPerHour keeps the entry under 24 hours: at 10 units per hour
      // "239" (23 h) is taken, "240" (24 h) is ignored and Units keeps its value, and unparsable
      // text resets Units to 0.
      this.OnReaction( s => s.UnitsString )
        .UpdateUIWith( s =>
        {
          int outputUnits;

          if( Int32.TryParse( s, out outputUnits ) )
          {
            if( outputUnits / _app.Settings.UnitsPerHour < 24 )
              Units = outputUnits;
          }
          else
          {
            Units = 0;
          }
        } )
        .Until( OnError )
        .DisposedBy( onHide );
    }

    void SetupTimeSelection( CompositeDisposable onHide )
    {
      // The constructors set only one of Units or Time, so one If step syncs; the TimeText write
      // that follows meets the guard the sync raised, so the TimeText reaction skips it instead of
      // parsing it back.
      this.OnReactionTo<TimeChanged>( RxRvApp.UIScheduler )
          .If( p => p.Units.HasValue, next => SyncAllSelectTimePropertiesTo( next.Units.Value ) )
          .If( p => p.Time.HasValue, next => SyncAllSelectTimePropertiesTo( next.Time.Value ) )
          .Do( p =>
          {
            TimeText = string.Format("{0:D2}:{1:D2}", CurrentTimeSpan.Hours, CurrentTimeSpan.Minutes);

            // Labels are built in plural form; an exact count of one is rewritten to singular
            // here.
            if( TotalUnitsLabelText == "1 units" )
              TotalUnitsLabelText = "1 unit";

            if( TotalTimeLabelText == "1 minutes" )
              TotalTimeLabelText = "1 minute";

          } )
          .Until( OnError )
          .DisposedBy( onHide );

      // Picker changes to CurrentHour or CurrentMinute only relabel from CurrentTimeSpan; they do
      // not alter CurrentTimeSpan themselves.
      this.OnReaction( s => s.CurrentHour )
        .UpdateUIWith( s =>
        {
          UpdateLabels();
        } )
        .Until( OnError )
        .DisposedBy( onHide );

      this.OnReaction( s => s.CurrentMinute )
        .UpdateUIWith( s =>
        {
          UpdateLabels();
        } )
        .Until( OnError )
        .DisposedBy( onHide );

      // Converting units rewrites CurrentTimeSpan and both labels; no TimeText write follows, so
      // the guard the sync raised is lowered right away. The sync does not set Units, so this does
      // not re-trigger itself.
      this.OnReaction( s => s.Units )
      .UpdateUIWith( u =>
      {
        SyncAllSelectTimePropertiesTo( u );
        DontUpdateTime = false;
      } )
      .Until( OnError )
      .DisposedBy( onHide );

      this.OnReactionTo( s => s.TimeText )
        .UpdateUIWith( s =>
        {
          // A raised guard marks a change written by code; it is consumed here so the next edit is
          // parsed.
          if( DontUpdateTime )
          {
            DontUpdateTime = false;
            return;
          }

          var updatedTimeString = TimeText;

          // Blank text leaves the current time as it is.
          if( updatedTimeString.IsNullOrWhitespace() )
            return;

          // "H" or "H:MM" is accepted; text with parts that are not numbers is ignored until it
          // parses.
          var parts = updatedTimeString.Split( ':' );

          int hoursPart;
          if( !Int32.TryParse( parts[0], out hoursPart ) )
            return;

          // E.g. "1:30" gives 1 h plus 30 min, 90 minutes; "2" gives 2 h; "1:x" is ignored.
          // Minutes are not range-checked, so "1:75" becomes 2 h 15 min.
          var updatedTime = TimeSpan.FromHours( hoursPart );

          if( parts.Length > 1 )
          {
            int minutesPart;
            if( !Int32.TryParse( parts[1], out minutesPart ) )
              return;
            updatedTime += TimeSpan.FromMinutes( minutesPart );
          }

          // The sync below assigns the same value again, which the setter's equality check turns
          // into no second notification.
          CurrentTimeSpan = updatedTime;

          // The guard is raised before the sync below, which also raises it; no TimeText write
          // follows, so it is lowered again afterwards.
          DontUpdateTime = true;

          SyncAllSelectTimePropertiesTo( updatedTime );
          DontUpdateTime = false;
        } )
        .Until( OnError )
        .DisposedBy( onHide );

      // The command parameter must be a boxed TimeSpan, and for TimeSelectModeChanged a TimeMode;
      // the casts throw on anything else.
      TimeSelectedCommand = _publish.OnExecute<TimeChanged>( time => new TimeChanged( (TimeSpan)time ) );

      TimeSelectModeChanged = _publish.OnExecute<ChangeMode>( mode => new ChangeMode( (TimeMode)mode ) );

      // Replaces the minutes within the current hour rather than adding: at hour 2, a parameter of
      // 15 gives 2:15 and 60 or more gives 3:00. Convert.ToInt32 also accepts numeric strings such
      // as "15".
      QuickMinuteCommand = _publish.OnExecute<TimeChanged>( min =>
      {
        var minutes = Convert.ToInt32( min );

        if( minutes >= 60 )
        {
          return new TimeChanged( new TimeSpan( CurrentHour + 1, 0, 0 ) );
        }
        else
        {
          return new TimeChanged( new TimeSpan( CurrentHour, minutes, 0 ) );
        }
      } );

      // Moves to the next whole hour and drops the minutes, e.g. 2:45 gives 3:00.
      QuickHourCommand = _publish.OnExecute<TimeChanged>( _ =>
        new TimeChanged( new TimeSpan( CurrentHour + 1, 0, 0 ) ) );
    }

    /// <summary>
    /// Duration turns UnitsMode off and shows the units option only when the mode may still be
    /// chosen; Units turns UnitsMode on and ShowUnits off. Any other mode only logs a warning and
    /// leaves both flags as they were.
    /// </summary>
    void CalculateDisplay( TimeMode selectionMode )
    {
      OnVerbose( "SelectionMode: {0}", selectionMode );
      switch( selectionMode )
      {
        case TimeMode.Duration:
            UnitsMode = false;
            ShowUnits = CanSelectTimeMode;
            break;
        case TimeMode.Units:
            UnitsMode = true;
            ShowUnits = false;
            break;
        default:
            OnWarning( "Time selection mode {0} not support", selectionMode );
            break;
      }
    }

    /// <summary>
    /// Units are rounded up: at 6 minutes per unit, 31 minutes gives 31 / 6 = 5.17, so 6 units.
    /// CurrentHour and CurrentMinute take the TimeSpan's hour and minute components, so a span of
    /// 25 hours shows hour 1. Callers that write no TimeText afterwards lower the guard raised at
    /// the end.
    /// </summary>
    void SyncAllSelectTimePropertiesTo( TimeSpan selectedTime )
    {
      CurrentTimeSpan = selectedTime;
      CurrentHour = CurrentTimeSpan.Hours;
      CurrentMinute = CurrentTimeSpan.Minutes;
      TotalTimeLabelText = MinutesToString.ConvertTotalMinsToString( (int)selectedTime.TotalMinutes, "standard" );
      TotalUnitsLabelText = "{0} units".FormatWith( (int)Math.Ceiling( selectedTime.TotalMinutes / _app.Settings.MinutesInUnit() ) );
      DontUpdateTime = true;
    }

    /// <summary>
    /// Relabels from CurrentTimeSpan without touching the time, the pickers or the guard, using the
    /// same round-up for units.
    /// </summary>
    void UpdateLabels()
    {
      TotalTimeLabelText = MinutesToString.ConvertTotalMinsToString( CurrentTimeSpan.TotalMinutes, "standard" );
      TotalUnitsLabelText = "{0} units".FormatWith( (int)Math.Ceiling( CurrentTimeSpan.TotalMinutes / _app.Settings.MinutesInUnit() ) );
    }

    //Sync(necessarily) changes to all properties
    static bool IsSyncing;
    /// <summary>
    /// Time is units times the minutes per unit, e.g. 5 units at 6 minutes gives 30 minutes; the
    /// units label shows the count as given rather than recomputing it. IsSyncing is static, so a
    /// call made while any instance is inside this method returns without change.
    /// </summary>
    void SyncAllSelectTimePropertiesTo( int units )
    {
      if( IsSyncing )
        return;

      IsSyncing = true;

      var time = TimeSpan.FromMinutes( units * _app.Settings.MinutesInUnit() );
      CurrentTimeSpan = time;
      CurrentHour = CurrentTimeSpan.Hours;
      CurrentMinute = CurrentTimeSpan.Minutes;
      TotalTimeLabelText = MinutesToString.ConvertTotalMinsToString( (int)time.TotalMinutes, "standard" );
      TotalUnitsLabelText = "{0} units".FormatWith( units );
      DontUpdateTime = true;

      IsSyncing = false;
    }

    /// <summary>
    /// Published by DoneCommand with the chosen duration when it is above zero.
    /// </summary>
    public class TimeSelected : IUserAction
    {
      public TimeSpan Time { get; private set; }

      public TimeSelected( TimeSpan time )
      {
        Time = time;
      }
      //For Visual Studio Design
      public TimeSelected() { }
    }

    /// <summary>
    /// Each non-default constructor sets exactly one of Time or Units; the parameterless one leaves
    /// both null, so SetupTimeSelection only refreshes TimeText for it.
    /// </summary>
    public class TimeChanged : IAction
    {
      public TimeSpan? Time { get; private set; }
      public int? Units { get; private set; }

      public TimeChanged( int units )
      {
        Units = units;
      }

      public TimeChanged( TimeSpan time )
      {
        Time = time;
      }
      //For visual studio design
      public TimeChanged() { }
    }

    /// <summary>
    /// Handled by the mode stream in SetupModeSelection, which passes Mode to CalculateDisplay.
    /// </summary>
    public class ChangeMode : IAction
    {
      public TimeMode Mode { get; private set; }

      public ChangeMode( TimeMode mode )
      {
        Mode = mode;
      }
    }
  }
}
