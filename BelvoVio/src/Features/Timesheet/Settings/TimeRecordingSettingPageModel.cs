/*
 * View model for a time-recording options page with three entries (defaults, warnings and
 * display), each opened through its own navigation command. The constructor only sets the title.
 * The commands stay null until Show builds them, so a view bound before Show sees no commands.
 * Each property raises a change notification when Show assigns it, so bindings pick up the new
 * command.
 */
namespace BelvoVio.Features.Timesheet.Settings
{
    using System;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Windows.Input;

    using MelnoMex.Common.Client.Reactions.Commanding;

    using BelvoVio.Features.Navigation;
    using BelvoVio.Features.Navigation.Pages;
    using BelvoVio.Features.Settings;
    using BelvoVio.GraphQL.App;

    public class TimeRecordingSettingPageModel : RxnViewModel
    {
        private ICommand _defaultsPageCommand;

        private ICommand _warningsPageCommand;

        private ICommand _displayPageCommand;

        public ICommand DefaultsPageCommand
        {
            get
            {
                return _defaultsPageCommand;
            }

            set
            {
                // Skips the notification when the same command is assigned again, so bindings
                // refresh only on a real change.
                if (Equals(_defaultsPageCommand, value))
                {
                    return;
                }

                _defaultsPageCommand = value;
                OnPropertyChanged(nameof(DefaultsPageCommand));
            }
        }

        public ICommand WarningsPageCommand
        {
            get
            {
                return _warningsPageCommand;
            }

            private set
            {
                if (Equals(_warningsPageCommand, value))
                {
                    return;
                }

                _warningsPageCommand = value;
                OnPropertyChanged(nameof(WarningsPageCommand));
            }
        }

        public ICommand DisplayPageCommand
        {
            get
            {
                return _displayPageCommand;
            }

            private set
            {
                if (Equals(_displayPageCommand, value))
                {
                    return;
                }

                _displayPageCommand = value;
                OnPropertyChanged(nameof(DisplayPageCommand));
            }
        }

        public TimeRecordingSettingPageModel(AppController app, INavigationService<IRxnPageModel> nav)
            : base(app, nav)
        {
            PageTitle = "Options";
        }

        public override IDisposable Show()
        {
            // Returned to the caller as the handle for this showing of the page; this method adds
            // nothing to it.
            var dispose = new CompositeDisposable();

            // Every call to Show builds new commands, replacing those from an earlier showing and
            // raising a change notification for each.
            DefaultsPageCommand = _publish.OnExecute(x => _nav.Push<DefaultSettingsPageModel>(false));

            WarningsPageCommand = _publish.OnExecute(x => _nav.Push<WarningSettingsPageModel>(false));

            DisplayPageCommand = _publish.OnExecute(x => _nav.Push<DisplaySettingsPageModel>(false));

            return dispose;
        }

        public enum HomePageList
        {
            Home = 0,

            Timesheet = 1
        }
    }
}
