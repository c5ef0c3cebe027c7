/*
 * Shows a popup legend explaining the coloured day markers on the month calendar. The constructor
 * sets the title and padding and logs an analytics event tagged with the user's tenant. Configure
 * sets the red, orange and green marker colours. Show then fills every text, decides whether the
 * orange-marker line is shown and builds the Done command before deferring to the base Show. The
 * bindable properties share one pattern: a setter stores the value and raises PropertyChanged only
 * when it differs from the current one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.Timesheet.MonthPage
{
    /// <summary>
    /// Bindable state for the legend popup; takes an empty Cfg, so Configure carries no caller
    /// data.
    /// </summary>
    public class CalendarLegendPageModel : OutputViewModel, IViewModelWithCfg<CalendarLegendPageModel.Cfg>
    {
        private string _errorMarkMessage;
        private string _notFullDayMarkMessage;
        private string _defaultMarkMessage;
        private string _emptyMarkMessage;
        private string _legendHeaderText;
        private string _legendFooterText;
        private Color _errorColor;
        private Color _notFullDayColor;
        private Color _defaultColor;
        private ICommand _doneCommand;
        private Thickness _popupPadding;
        private bool _shouldShowNotFullDayMarkMessage;

        public string ErrorMarkMessage
        {
            get { return _errorMarkMessage; }
            set
            {
                // Ordinal comparison skips redundant notifications, so the same text set twice
                // raises PropertyChanged once; the other string properties follow the same rule.
                if (string.Equals(_errorMarkMessage, value, StringComparison.Ordinal))
                    return;

                _errorMarkMessage = value;
                OnPropertyChanged(nameof(ErrorMarkMessage));
            }
        }

        public string NotFullDayMarkMessage
        {
            get { return _notFullDayMarkMessage; }
            set
            {
                if (string.Equals(_notFullDayMarkMessage, value, StringComparison.Ordinal))
                    return;

                _notFullDayMarkMessage = value;
                OnPropertyChanged(nameof(NotFullDayMarkMessage));
            }
        }

        public string DefaultMarkMessage
        {
            get { return _defaultMarkMessage; }
            set
            {
                if (string.Equals(_defaultMarkMessage, value, StringComparison.Ordinal))
                    return;

                _defaultMarkMessage = value;
                OnPropertyChanged(nameof(DefaultMarkMessage));
            }
        }

        public string EmptyMarkMessage
        {
            get { return _emptyMarkMessage; }
            set
            {
                if (string.Equals(_emptyMarkMessage, value, StringComparison.Ordinal))
                    return;

                _emptyMarkMessage = value;
                OnPropertyChanged(nameof(EmptyMarkMessage));
            }
        }

        public string LegendHeaderText
        {
            get { return _legendHeaderText; }
            set
            {
                if (string.Equals(_legendHeaderText, value, StringComparison.Ordinal))
                    return;

                _legendHeaderText = value;
                OnPropertyChanged(nameof(LegendHeaderText));
            }
        }

        public string LegendFooterText
        {
            get { return _legendFooterText; }
            set
            {
                if (string.Equals(_legendFooterText, value, StringComparison.Ordinal))
                    return;

                _legendFooterText = value;
                OnPropertyChanged(nameof(LegendFooterText));
            }
        }

        public Color ErrorColor
        {
            get { return _errorColor; }
            set
            {
                // Colour properties compare with ==, so reassigning the same colour in a later
                // Configure call notifies nothing.
                if (_errorColor == value)
                    return;

                _errorColor = value;
                OnPropertyChanged(nameof(ErrorColor));
            }
        }

        public Color NotFullDayColor
        {
            get { return _notFullDayColor; }
            set
            {
                if (_notFullDayColor == value)
                    return;

                _notFullDayColor = value;
                OnPropertyChanged(nameof(NotFullDayColor));
            }
        }

        public Color DefaultColor
        {
            get { return _defaultColor; }
            set
            {
                if (_defaultColor == value)
                    return;

                _defaultColor = value;
                OnPropertyChanged(nameof(DefaultColor));
            }
        }

        public ICommand DoneCommand
        {
            get { return _doneCommand; }
            set
            {
                // Object Equals means a new command instance always notifies, even if it would do
                // the same thing, which matters because Show builds a fresh one each time.
                if (Equals(_doneCommand, value))
                    return;

                _doneCommand = value;
                OnPropertyChanged(nameof(DoneCommand));
            }
        }

        public Thickness PopupPadding
        {
            get { return _popupPadding; }
            set
            {
                if (_popupPadding == value)
                    return;

                _popupPadding = value;
                OnPropertyChanged(nameof(PopupPadding));
            }
        }

        public bool ShouldShowNotFullDayMarkMessage
        {
            get { return _shouldShowNotFullDayMarkMessage; }
            set
            {
                if (_shouldShowNotFullDayMarkMessage == value)
                    return;

                _shouldShowNotFullDayMarkMessage = value;
                OnPropertyChanged(nameof(ShouldShowNotFullDayMarkMessage));
            }
        }

        public CalendarLegendPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Calendar Legend";
            // The event is tagged with the tenant id read from _app.User, so the user must be
            // available before this page model is built.
            Analytics.TrackEvent("View Calendar Legend", new Dictionary<string, string> {{
                    "Tenant", _app.User.TenantId
                }});

            PopupPadding = AppConst.PopupPadding;
        }

        /// <summary>
        /// The cfg argument is not read; only the three marker colours are set, and they keep their
        /// default value until this runs.
        /// </summary>
        public void Configure(Cfg cfg)
        {
            ErrorColor = AppConst.ButtonRed;
            NotFullDayColor = AppConst.ButtonOrange;
            DefaultColor = AppConst.ButtonGreen;
        }

        public override IDisposable Show()
        {
            // A zero ExpectedHoursPerDay means there is no daily target, so the orange-marker line
            // is hidden rather than reading "expected 0 hours".
            ShouldShowNotFullDayMarkMessage = _app.Settings.ExpectedHoursPerDay != 0;

            ErrorMarkMessage = "A red dot designates that one or more of the timeslips entered for the day is in error";
            // ExpectedHoursPerDay is passed to FormatWith for the {0} placeholder; with a setting
            // of 8 the text ends "the expected 8 hours per day".
            NotFullDayMarkMessage = "An orange dot designates that the total time entered for the day has not met the expected {0} hours per day".FormatWith(_app.Settings.ExpectedHoursPerDay);
            DefaultMarkMessage = "A green dot designates that there are no errors with the time entered for that day";
            EmptyMarkMessage = "A day without a marking designates that no time has been entered";
            LegendHeaderText = "The calendar view provides an overview of time entered for the month. A marking against a specific day designates the state of the time entered for the month.\n\nThe following are applicable:";
            LegendFooterText = "To see details of a specific day tap on the required date";

            // The command is rebuilt on every Show around _nav.Pop(false), and is assigned before
            // base.Show so it exists once the page is displayed.
            DoneCommand = _publish.OnExecute(_nav.Pop(false));
            return base.Show();
        }

        /// <summary>
        /// Empty configuration type that satisfies IViewModelWithCfg for this page.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
        }
    }
}
