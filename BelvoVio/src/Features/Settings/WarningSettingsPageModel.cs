/*
 * Shows three warning switches read from the app settings, plus a description built from the
 * standard hours per day, and writes each switch back to the settings as the user changes it. Show
 * loads the stored values first, then subscribes one reaction per switch. All reactions are
 * collected in one composite disposable that Show returns, so they end together when the caller
 * disposes it.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Settings
{
    /// <summary>
    /// Page model for the warnings a timeslip save can raise: hours exceeded for the day, the
    /// default time left unchanged, and a date that is not today. Each switch is stored straight
    /// away.
    /// </summary>
    public class WarningSettingsPageModel : RxnViewModel
    {
        private bool _showWarningOnExceedingHours;
        private bool _showWarningOnDefaultTime;
        private bool _showWarningOnNotToday;
        private string _timeslipWarningDescription;

        public bool ShowWarningOnExceedingHours
        {
            get { return _showWarningOnExceedingHours; }
            set
            {
                // Returning early on an equal value means PropertyChanged fires only on a real
                // change, so the reactions in Show see only actual toggles.
                if (_showWarningOnExceedingHours == value) return;
                _showWarningOnExceedingHours = value;
                OnPropertyChanged();
            }
        }

        public bool ShowWarningOnDefaultTime
        {
            get { return _showWarningOnDefaultTime; }
            set
            {
                if (_showWarningOnDefaultTime == value) return;
                _showWarningOnDefaultTime = value;
                OnPropertyChanged();
            }
        }

        public bool ShowWarningOnNotToday
        {
            get { return _showWarningOnNotToday; }
            set
            {
                if (_showWarningOnNotToday == value) return;
                _showWarningOnNotToday = value;
                OnPropertyChanged();
            }
        }

        public string TimeslipWarningDescription
        {
            get { return _timeslipWarningDescription; }
            private set
            {
                // string.Equals compares null safely, so the first assignment from the initial
                // null value still raises the change.
                if (string.Equals(_timeslipWarningDescription, value)) return;
                _timeslipWarningDescription = value;
                OnPropertyChanged();
            }
        }

        public WarningSettingsPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Warnings";
        }

        /// <summary>
        /// Shows the stored values, then writes each switch back to the settings as it changes.
        /// </summary>
        public override IDisposable Show()
        {
            var disp = new CompositeDisposable();

            // The switches are filled from the settings before any reaction below is subscribed.
            ShowWarningOnExceedingHours = _app.Settings.ShowWarningOnExceedingHours;
            ShowWarningOnDefaultTime = _app.Settings.ShowWarningOnDefaultTime;
            // The page property and the settings property have different names here. The matching
            // write-back in the third reaction uses WarnIfNotToday too, so both must be renamed
            // together.
            ShowWarningOnNotToday = _app.Settings.WarnIfNotToday;
            // The day is full at StandardHoursPerDay hours, in either capture mode.
            TimeslipWarningDescription = string.Format("Show warning when the time recorded for a day reaches {0} hours", _app.Settings.StandardHoursPerDay);

            // Each pipeline pairs one page property with one settings property. Mixing up a pair
            // would store a switch under the wrong setting.
            this.OnReaction(p => p.ShowWarningOnExceedingHours)
                .Do(v => _app.Settings.ShowWarningOnExceedingHours = v)
                .Until(OnError)
                .DisposedBy(disp);

            this.OnReaction(p => p.ShowWarningOnDefaultTime)
                .Do(v => _app.Settings.ShowWarningOnDefaultTime = v)
                .Until(OnError)
                .DisposedBy(disp);

            this.OnReaction(p => p.ShowWarningOnNotToday)
                .Do(v => _app.Settings.WarnIfNotToday = v)
                .Until(OnError)
                .DisposedBy(disp);

            // The caller owns this disposable. Until it is disposed, every toggle keeps writing to
            // the settings.
            return disp;
        }
    }
}
