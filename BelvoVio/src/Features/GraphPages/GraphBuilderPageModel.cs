/*
 * Collects a date range and a graph type, then opens a timesheet graph page with those choices.
 * Show sets the font size and the default graph type, and listens for enum picker results, which
 * update GraphType and pop the picker. It also builds two commands: one pushes that picker, the
 * other pushes the graph page with the current values. The disposable Show returns holds the
 * picker subscription, so disposing it stops picker results from being applied.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Controls;
using Xamarin.Forms;
using BelvoVio.GraphQL.App;
using MelnoMex.Common.Client.Reactions.Commanding;

namespace BelvoVio.Features.GraphPages {
    internal class GraphBuilderPageModel : RxnViewModel {
        private DateTime _startDate;
        private DateTime _endDate;
        private double _fontSize;
        private GraphType _graphType;
        private ICommand _graphTypeCommand;
        private ICommand _buildGraphCommand;

        public DateTime StartDate {
            get => _startDate;
            set {
                if (DateTime.Equals(_startDate, value)) { return; }
                _startDate = value;
                OnPropertyChanged();
            }
        }
        public DateTime EndDate {
            get => _endDate;
            set {
                if (DateTime.Equals(_endDate, value)) { return; }
                _endDate = value;
                OnPropertyChanged();
            }
        }
        public DateTime Today => DateTime.Now;

        public double FontSize {
            get => _fontSize;
            private set {
                if (_fontSize == value) { return;  }
                _fontSize = value;
                OnPropertyChanged();
            }
        }

        public GraphType GraphType {
            get => _graphType;
            private set {
                if (_graphType == value) { return; }
                _graphType = value;
                // GraphTypeString is derived from GraphType, so its change is raised here too;
                // without it, bound text would keep showing the old type.
                OnPropertyChanged(nameof(GraphTypeString));
                OnPropertyChanged();
            }
        }

        public string GraphTypeString => GraphType.ToString();

        public ICommand GraphTypeCommand {
            get => _graphTypeCommand;
            private set {
                if (Equals(_graphTypeCommand, value)) { return; }
                _graphTypeCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand BuildGraphCommand {
            get => _buildGraphCommand;
            private set {
                if (Equals(_buildGraphCommand, value)) { return; }
                _buildGraphCommand = value;
                OnPropertyChanged();
            }
        }

        public GraphBuilderPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav) {
            // Both dates start at the current time, so building without edits asks for a range
            // that begins and ends now.
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;
        }
        
        public override IDisposable Show() {

            var disp = new System.Reactive.Disposables.CompositeDisposable();
            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(RvLabel));
            this.GraphType = GraphType.Hours;
            
            // Only selections for the GraphType enum are handled, so picker results for other
            // enums pass by. The Do step pops the picker before the subscriber stores the value.
            this.OnReactionTo<RvEnumSelectionPageModel.EnumSelected>()
                    .Where(s => s.Selection.EnumType == typeof(GraphType))
                    .Do(_ => _publish(_nav.Pop()))
                    .Subscribe(s => {
                        // Result is cast back to the enum, which matches the int DefaultValue the
                        // picker was given.
                        GraphType = (GraphType)s.Selection.Result;
                    }, OnError)
                    .DisposedBy(disp);

            // The picker opens with the current GraphType, passed as its int value, as the
            // preselected default.
            GraphTypeCommand = _publish.OnExecute(
                _ => _nav.Push<RvEnumSelectionPageModel, RvEnumSelectionPageModel.Cfg>(
                     new RvEnumSelectionPageModel.Cfg {
                         EnumType = typeof(GraphType),
                         DefaultValue = (int)GraphType,
                         Title = "Sorting Method"
                     }));

            // The dates and type are read when the command runs, not when Show runs, so later
            // edits reach the graph page.
            BuildGraphCommand = _publish.OnExecute(_ => _nav.Push<TimesheetGraphPageModel, TimesheetGraphPageModel.Cfg>(
                        new TimesheetGraphPageModel.Cfg() {
                            StartDate = StartDate,
                            EndDate = EndDate,
                            GraphType = GraphType
                        })
                                );

            // Only the selection subscription is in this container; the two commands stay assigned
            // after it is disposed.
            return disp;
        }
    }
}
