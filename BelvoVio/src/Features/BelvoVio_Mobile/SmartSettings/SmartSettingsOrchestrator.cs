/*
 * Learns from the user's recorded actions to adjust settings and to propose a timesheet button or
 * a default matter. Process(UserActionRecorded) stores each action in LocalDb and reads the last
 * two months of actions. It applies the default duration and favourite activity directly, and
 * parks a candidate default matter in _expectedDefaultMatter and a candidate button in
 * _suggestedButton. Process(CheckForSmartSettings) later turns whichever is pending, button first,
 * into a UserQuestion sent through the action given to ConfigurePublishFunc. Answering the matter
 * question yields SetDefaultMatter, also handled here, which either stores the matter or pushes
 * the next prompt back through the UserQuestionDefaultMatter counter in Application properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoMex.Common.Client.Services;
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Common;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.Controls;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.Features.Composition;
using BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages;
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.SmartSettings
{
    public class SmartSettingsOrchestrator : ReportStatusService, IEventPublisher<IEvent>, IEventProcessor<UserActionRecorded>, IEventProcessor<CheckForSmartSettings>, IEventProcessor<SetDefaultMatter>
    {
        /// <summary>
        /// A button is only suggested once at least 15 recent actions share the traits that button
        /// would fix.
        /// </summary>
        private static int _minimumTimeslipsForSuggestion = 15;
        /// <summary>
        /// Settings change once at least 10 recent actions share a trait and those actions make up
        /// at least half of all recent ones.
        /// </summary>
        private static int _minimumTimeslipsForSmartSetting = 10;
        private readonly AppController _app;
        private readonly INavigationService<IRxnPageModel> _nav;
        /// <summary>
        /// Stays null until ConfigurePublishFunc is called; the prompt paths call it directly.
        /// </summary>
        private Action<IEvent> _publish = null;
        /// <summary>
        /// Set when one matter dominates recent timeslip actions; the next CheckForSmartSettings
        /// with smart settings on asks about it and clears it.
        /// </summary>
        private MatterSummary _expectedDefaultMatter;
        /// <summary>
        /// Latest suggested button; a later suggestion replaces it until CheckForSmartSettings
        /// consumes it.
        /// </summary>
        private MenuButton _suggestedButton;

        public SmartSettingsOrchestrator(AppController app, INavigationService<IRxnPageModel> nav, IRouteProvider routeProvider, IServiceCommandFactory commandFactory) : base(routeProvider, commandFactory)
        {
            _app = app;
            _nav = nav;

            // Seeds the prompt counter at 0 so the first qualifying check may ask about a default
            // matter; the check reads this key with an int cast and needs it present.
            if (!Application.Current.Properties.ContainsKey("UserQuestionDefaultMatter"))
            {
                Application.Current.Properties["UserQuestionDefaultMatter"] = 0;
            }

        }

        public IObservable<IEvent> Process(UserActionRecorded @event)
        {
            // Without a local database nothing is stored or analysed.
            if (LocalDb.Db == null)
                return null;

            // The insert is waited on before the notify and before the two-month query below runs.
            LocalDb.Db.InsertAsync(@event.ActionInfo).WaitR();
            LocalDb.Notify(@event.ActionInfo);

            // Only actions from the last two months count, and each half-of-all test below is
            // measured against this total.
            var allActions = LocalDb.SelectAll<UserActionInfo>().Where(s => s.CreatedDate >= DateTime.Now.AddMonths(-2)).ToList();

            var actionCount = allActions.Count();

            var sameMatter = new List<UserActionInfo>();

            var sameTime = new List<UserActionInfo>();

            var sameActivity = new List<UserActionInfo>();

            var matter = @event.ActionInfo.MatterJson.FromJson<MatterSummary>();

            var activity = @event.ActionInfo.ActivityJson.FromJson<TimesheetActivity>();

            // A zero duration never sets a default duration and leaves sameTime empty, so no
            // duration-based suggestion can follow.
            if (@event.ActionInfo.Duration != TimeSpan.Zero)

            {
                sameTime = allActions.Where(s => s.Duration == @event.ActionInfo.Duration).ToList();


                // Needs 10 matches and at least half the total: 12 of 20 actions at 45 minutes set
                // 45 minutes and, at 10 units per hour, (int)(45/60*10) = 7 units. With no actions
                // the count test fails first, so the division is not reached.
                if (sameTime.Count() >= _minimumTimeslipsForSmartSetting && (float) sameTime.Count()/actionCount >= 0.5f)
                {
                    _app.Settings.DefaultDurationMinutes = (int) @event.ActionInfo.Duration.TotalMinutes;
                    _app.Settings.DefaultDurationUnits = (int)(@event.ActionInfo.Duration.TotalMinutes /60*_app.Settings.UnitsPerHour);
                }
            }

            if (activity != null)
            {
                // Activities match on their StringValue.
                sameActivity = allActions.Where(s => activity.StringValue == s.ActivityJson.FromJson<TimesheetActivity>()?.StringValue).ToList();

                if (sameActivity.Count() >= _minimumTimeslipsForSmartSetting && (float) sameActivity.Count()/actionCount >= 0.5f)
                {
                    _app.Timesheet.FavouriteActivity(activity.StringValue, true);
                }
            }

            if (matter != null)
            {
                // Matters match on FileNumber, under the same 10-and-half rule.
                sameMatter = allActions.Where(s => matter.FileNumber == s.MatterJson.FromJson<MatterSummary>()?.FileNumber).ToList();

                if (sameMatter.Count() >= _minimumTimeslipsForSmartSetting && (float)sameMatter.Count() / actionCount >= 0.5f)
                {
                    // Only a timeslip action or one with no action type makes the matter a
                    // default-matter candidate.
                    if (@event.ActionInfo.Action == ActionType.Timeslip || @event.ActionInfo.Action == ActionType.None)
                    {
                        _expectedDefaultMatter = matter;
                    }
                }
            }

            // At the button limit (12 menu buttons in Docs, 6 activity buttons in time apps) no
            // button is suggested, though the settings above are already applied.
            if (AppConst.AppVersion == AppType.Docs)
            {
                if (_app.Settings.MenuButtons?.Length >= 12)
                    return null;
            }

            if (AppConst.AppVersion.IsTime())
            {
                if (_app.Settings.ActivityButtons?.Length >= 6)
                    return null;
            }

            // Same-activity actions that also share this action's matter, duration and action
            // type; the next two lists drop the matter or the duration. All three stay empty when
            // activity is null, because sameActivity is then empty.
            var suggestTimeslip = sameActivity.Where(a => sameMatter.Any(m => m.Id == a.Id) && sameTime.Any(d => d.Id == a.Id) && a.Action == @event.ActionInfo.Action).ToList();
            var suggestTimeslipOnlyTime = sameActivity.Where(a => sameTime.Any(d => d.Id == a.Id) && a.Action == @event.ActionInfo.Action).ToList();
            var suggestTimeslipOnlyMatter = sameActivity.Where(a => sameMatter.Any(m => m.Id == a.Id) && a.Action == @event.ActionInfo.Action).ToList();

            // Suggestions made in the last two months, used so the same combination is not offered
            // again.
            var alreadySuggested = LocalDb.SelectAll<SuggestedButton>().Where(s => s.CreatedDate >= DateTime.Now.AddMonths(-2)).ToList();

            // Branches run from most specific to least and only the first that reaches 15 is
            // tried; if its combination was already suggested, nothing is suggested, not a broader
            // button.
            if (suggestTimeslip.Count() >= _minimumTimeslipsForSuggestion)
            {
                // True unless an earlier suggestion has the same file number, activity and
                // duration.
                if (alreadySuggested.All(s => s.FileNumber != matter?.FileNumber || s.ActivityName != activity?.StringValue || s.Duration != @event.ActionInfo.Duration))
                {
                    _suggestedButton = new MenuButton(new ActivityInfo
                    {
                        Activity = activity?.StringValue,
                        DefaultMatter = matter,
                        DefaultDuration = @event.ActionInfo.Duration,
                        Color = GetColorByButtonAmount(),
                        Title = activity?.StringValue ?? "Title",
                        Icon = "write.png",
                        Type = ActivityType.Activity
                    })
                    {
                        Type = MenuButtonType.Timeslip
                    };
                }
            }
            else if (suggestTimeslipOnlyTime.Count() >= _minimumTimeslipsForSuggestion)
            {
                // Blocks only an earlier suggestion with the same activity and duration and no
                // file number.
                if (alreadySuggested.All(s => s.ActivityName != activity?.StringValue || s.Duration != @event.ActionInfo.Duration || !s.FileNumber.IsNullOrWhitespace()))
                {
                    _suggestedButton = new MenuButton(new ActivityInfo
                    {
                        Activity = activity?.StringValue,
                        DefaultMatter = null,
                        DefaultDuration = @event.ActionInfo.Duration,
                        Color = GetColorByButtonAmount(),
                        Title = activity?.StringValue ?? "Title",
                        Icon = "write.png",
                        Type = ActivityType.Activity
                    })
                    {
                        Type = MenuButtonType.Timeslip
                    };
                }
            }
            else if (suggestTimeslipOnlyMatter.Count() >= _minimumTimeslipsForSuggestion)
            {
                // Blocks only an earlier suggestion with the same file and activity and no
                // duration.
                if (alreadySuggested.All(s => s.FileNumber != matter?.FileNumber || s.ActivityName != activity?.StringValue || s.Duration.HasValue))
                {
                    _suggestedButton = new MenuButton(new ActivityInfo
                    {
                        Activity = activity?.StringValue,
                        DefaultMatter = matter,
                        DefaultDuration = null,
                        Color = GetColorByButtonAmount(),
                        Title = activity?.StringValue ?? "Title",
                        Icon = "write.png",
                        Type = @event.ActionInfo.Action == ActionType.Timeslip ? ActivityType.Timeslip : ActivityType.Dictation
                    })
                    {
                        // With no fixed duration the button follows the action: a timeslip action
                        // gives a timeslip button, any other action a dictation button.
                        Type = @event.ActionInfo.Action == ActionType.Timeslip ? MenuButtonType.Timeslip : MenuButtonType.Dictation
                    };
                }
            }
            else if(sameActivity.Count() >= _minimumTimeslipsForSuggestion)
            {
                // Blocks only an earlier suggestion for the same activity with no file number and
                // no duration.
                if (alreadySuggested.All(s => !s.FileNumber.IsNullOrWhitespace() || s.ActivityName != activity?.StringValue || s.Duration.HasValue))
                {
                    _suggestedButton = new MenuButton(new ActivityInfo
                    {
                        Activity = activity?.StringValue,
                        DefaultMatter = null,
                        DefaultDuration = null,
                        Color = GetColorByButtonAmount(),
                        Title = activity?.StringValue ?? "Title",
                        Icon = "write.png",
                        Type = @event.ActionInfo.Action == ActionType.Timeslip ? ActivityType.Timeslip : ActivityType.Dictation
                    })
                    {
                        Type = @event.ActionInfo.Action == ActionType.Timeslip ? MenuButtonType.Timeslip : MenuButtonType.Dictation
                    };
                }
            }

            // Results leave through settings changes and the two pending fields, not through the
            // returned observable.
            return null;
        }

        /// <summary>
        /// Docs apps step through four colours by menu button count: 0–3 buttons give index 0, 4–6
        /// index 1, 7–9 index 2 and 10 or more index 3, so 5 buttons give index 1. App types that
        /// are neither Docs nor time get null.
        /// </summary>
        private string GetColorByButtonAmount()
        {
            if (AppConst.AppVersion == AppType.Docs)
            {
                var amount = _app.Settings.MenuButtons?.Length ?? 0;

                if (amount < 4)
                {
                    return AppConst.ActivityButtonColors[0];
                }

                if (amount < 7)
                {
                    return AppConst.ActivityButtonColors[1];
                }

                if (amount < 10)
                {
                    return AppConst.ActivityButtonColors[2];
                }

                return AppConst.ActivityButtonColors[3];
            }

            if (AppConst.AppVersion.IsTime())
            {
                // Time apps alternate: an odd number of buttons so far takes the second colour, an
                // even one the third.
                if ((_app.Settings.ActivityButtons?.Length ?? 0) % 2 == 1)
                {
                    return AppConst.ActivityButtonColors[1];
                }
                return AppConst.ActivityButtonColors[2];
            }

            return null;
        }

        public IObservable<IEvent> Process(CheckForSmartSettings @event)
        {
            // A pending button takes priority; the default-matter prompt waits for a later check.
            if (_suggestedButton != null)
            {
                // The suggestion is recorded before the SuggestCustomButtons test, so even a
                // suppressed one blocks the same combination for two months.
                LocalDb.InsertAndNotify(new SuggestedButton
                {
                    FileNumber = _suggestedButton.ActivityInfo.DefaultMatter?.FileNumber,
                    ActivityName = _suggestedButton.ActivityInfo.Activity,
                    Duration = _suggestedButton.ActivityInfo.DefaultDuration
                });

                if (!_app.Settings.SuggestCustomButtons)
                {
                    _suggestedButton = null;
                    return null;
                }

                // Accepting pushes the builder page with the button; declining publishes nothing.
                _publish(new UserQuestion("We have created a new timesheet button based on your usage, would you like to review it?", _nav.Push<SuggestedButtonBuilderPageModel, SuggestedButtonBuilderPageModel.Cfg>(new SuggestedButtonBuilderPageModel.Cfg { Button = _suggestedButton }), null));

                _suggestedButton = null;

                return null;
            }

            if (_expectedDefaultMatter != null)
            {
                // With smart settings off this returns without clearing _expectedDefaultMatter or
                // changing the counter.
                if (!_app.Settings.UseSmartSetting)
                    return null;

                //prompt
                var sets = (int) Application.Current.Properties["UserQuestionDefaultMatter"];

                // Asks only when the candidate's file number differs from the current default's
                // and the counter is at or below zero.
                if (_expectedDefaultMatter.FileNumber != _app.Settings.DefaultMatter?.FileNumber && sets <= 0)
                {
                    _publish(new UserQuestion("It seems most of your timeslips are for file: " + _expectedDefaultMatter.FileNumber + ", would you like to set it as your default matter?", new SetDefaultMatter(_expectedDefaultMatter, true), new SetDefaultMatter(null, false)));
                }

                // The counter drops on every check that gets this far, asked or not: after a
                // decline sets 15, the question can return on the 16th such check. If never
                // declined it stays at or below zero, so every qualifying check may ask again.
                sets--;

                Application.Current.Properties["UserQuestionDefaultMatter"] = sets;

                _expectedDefaultMatter = null;

                return null;
            }

            return null;
        }

        public IObservable<IEvent> Process(SetDefaultMatter @event)
        {
            if (@event.ShouldSet)
            {
                _app.Settings.DefaultMatter = @event.Matter;
                // Stores the chosen matter and publishes the navigation event for the confirmation
                // popup.
                _publish(_nav.Push<ResultPopupPageModel, ResultPopupPageModel.Cfg>(new ResultPopupPageModel.Cfg("Default MatterSummary Set")));
            }
            else if (!@event.ShouldSet)
            {
                // A decline sets the counter to 15, which Process(CheckForSmartSettings) counts
                // down before asking again.
                Application.Current.Properties["UserQuestionDefaultMatter"] = 15;
            }

            return null;
        }

        /// <summary>
        /// Supplies the action every question and popup from this class is sent through; a later
        /// call replaces it.
        /// </summary>
        public void ConfigurePublishFunc(Action<IEvent> eventFunc)
        {
            _publish = eventFunc;
        }
    }
}
