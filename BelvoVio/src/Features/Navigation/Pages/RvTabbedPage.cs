/*
 * A Xamarin.Forms tab container that shows a spinner placeholder page until its bindable Tabs
 * array is set, then replaces the placeholder with those pages and selects the one at
 * StartTabIndex. SelectedPage and CurrentPage are kept in step in both directions, and
 * _tabsChanging mutes that sync while children are being swapped. On each current-page change,
 * ShowHidePage remembers a page type's binding context on first sight and on later visits calls
 * optional parameterless hooks by reflection. Status reporting goes to a ReportsStatus instance,
 * and Dispose releases the disposables collected through OnDispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Acr.UserDialogs;
using MelnoMex.Core;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Extensions;
using MelnoMex.Interfaces.Client.Logging;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;

namespace BelvoVio.Features.Navigation.Pages
{
    public class RvTabbedPage : TabbedPage, IReportStatus, IManageResources
    {
        /// <summary>
        /// Binding contexts keyed by page type, so two tabs of the same page type share one entry
        /// and only the first visit to that type counts as new.
        /// </summary>
        private Dictionary<Type, object> _pageModelsStore;

        private readonly ReportsStatus _reportsStatus;

        private string _pageTitle;
        private bool _isDisposed; 

        /// <summary>
        /// True only inside TabsChanged while Children is being edited; ShowHidePage returns early
        /// while it is set.
        /// </summary>
        public bool _tabsChanging;

        /// <summary>
        /// The spinner page added by the constructor; TabsChanged removes it on the first Tabs
        /// assignment.
        /// </summary>
        private Page _loadPage;

        public Page SelectedPage
        {
            get => (Page)GetValue(SelectedPageProperty);
            set
            {
                // Skipping equal values avoids a redundant SetValue and property-changed
                // notification.
                if (Equals(SelectedPage, value))
                    return;
                SetValue(SelectedPageProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty SelectedPageProperty =
            BindableProperty.Create<RvTabbedPage, Page>(
                                                                          p => p.SelectedPage,
                                                                          default(Page),
                                                                          BindingMode.TwoWay,
                                                                          null,
                                                                          SelectTabChanged);

        public int StartTabIndex
        {
            get => (int)GetValue(StartTabIndexProperty);
            set
            {
                if (StartTabIndex == value)
                    return;
                SetValue(StartTabIndexProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty StartTabIndexProperty =
            BindableProperty.Create<RvTabbedPage, int>(
                                                                     p => p.StartTabIndex,
                                                                     default(int),
                                                                     BindingMode.TwoWay,
                                                                     null,
                                                                     StartTabChanged);

        private static void StartTabChanged(BindableObject bindable, int oldvalue, int newValue)
        {
            // Picks the tab only when the index is inside the array; with 3 tabs, 2 selects the
            // third tab and 3 is ignored.
            if (bindable is RvTabbedPage tab && tab.Tabs != null && newValue < tab.Tabs.Count())
                tab.CurrentPage = tab.Tabs[newValue];
        }


        private static void SelectTabChanged(BindableObject bindable, Page oldvalue, Page newvalue)
        {
            var tab = bindable as RvTabbedPage;
            // Returning when the page is already current stops the write-back from ShowHidePage
            // from setting CurrentPage again.
            if (newvalue == tab.CurrentPage || newvalue == null)
                return;
            tab.CurrentPage = newvalue;
        }


        public Page[] Tabs
        {
            get => (Page[])GetValue(TabsProperty);
            set
            {
                if (Equals(Tabs, value))
                    return;
                SetValue(TabsProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty TabsProperty =
            BindableProperty.Create<RvTabbedPage, Page[]>(
                                                                           p => p.Tabs,
                                                                           default(Page[]),
                                                                           BindingMode.OneWay,
                                                                           null,
                                                                           TabsChanged);
        /// <summary>
        /// Private wrapper over _pageModelsStore that raises a property-changed notification when
        /// the dictionary instance is replaced.
        /// </summary>
        private Dictionary<Type, object> _pageModels
        {
            get => _pageModelsStore;
            set
            {
                if (Equals(_pageModels, value))
                    return;
                _pageModelsStore = value;
                OnPropertyChanged();
            }
        }
        private static void TabsChanged(BindableObject bindable, Page[] oldValue, Page[] newValue)
        {
            var rvTabbedPage = bindable as RvTabbedPage;
            rvTabbedPage._tabsChanging = true;
            // The first assignment removes only the placeholder, because no earlier tab pages were
            // added; later assignments remove the previous array's pages instead.
            if (rvTabbedPage._firstChange && rvTabbedPage._loadPage != null)
            {
                rvTabbedPage.Children.Remove(rvTabbedPage._loadPage); // don't need this placeholder page any longer
                rvTabbedPage._firstChange = false;
            }
            else if (oldValue != null)
            {
                oldValue.ForEach(page => rvTabbedPage.Children.Remove(page));
            }
            if (newValue != null)
                newValue.ForEach(page => rvTabbedPage.Children.Add(page));
            rvTabbedPage._tabsChanging = false;
            // Tabs already holds newValue here; with 3 tabs and StartTabIndex 2 the test is 3 >=
            // 3, so Tabs[2] becomes current.
            if (rvTabbedPage.Tabs != null && rvTabbedPage.Tabs.Length >= rvTabbedPage.StartTabIndex + 1)
                rvTabbedPage.CurrentPage = rvTabbedPage.Tabs[rvTabbedPage.StartTabIndex];
        }
        public RvTabbedPage()
        {
            ManagedResources = new List<IDisposable>();
            _firstChange = true;
            _pageModels = new Dictionary<Type, object>();
            _reportsStatus = new ReportsStatus(GetType().Name).DisposedBy(this);
            // The argument is ignored by CreateDefault, which always builds the spinner page.
            _loadPage = CreateDefault("");
            Children.Add(_loadPage);

            BackgroundColor = Color.White;

            CurrentPageChanged += ShowHidePage;

            if (Device.OS == TargetPlatform.iOS)
            {
                BarBackgroundColor = Color.White;
                BarTextColor = Color.Black;
            }
            
            // The handler is detached through a DisposableAction registered with this page, so it
            // goes away when the page is disposed.
            new DisposableAction(() => { CurrentPageChanged -= ShowHidePage; }).DisposedBy(this);
        }

        protected readonly List<IDisposable> ManagedResources;

        /// <summary>
        /// Stays true until the first Tabs assignment has removed the placeholder.
        /// </summary>
        public bool _firstChange;

        /// <summary>
        /// Returns the same loading page for any item: a centred, running 70 by 70 activity
        /// indicator.
        /// </summary>
        protected sealed override Page CreateDefault(object item)
        {
            return new Page()
            {
                InternalChildren =
                {
                    new Grid()
                    {
                        Children =
                        {
                            new ActivityIndicator()
                            {
                                IsRunning = true, 
                                HeightRequest = 70, 
                                WidthRequest = 70
                            },
                        },
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    },
                },
            };
        }

        public string PageTitle
        {
            get => _pageTitle;
            protected set
            {
                // string.Equals compares ordinally and treats two nulls as equal, so only a real
                // change raises the notification.
                if (string.Equals(_pageTitle, value))
                    return;
                _pageTitle = value;
                OnPropertyChanged();
            }
        }
        void ShowHidePage(object sender, EventArgs e)
        {
            // A page type already in _pageModels counts as a revisit; otherwise the else branch
            // records its binding context for the first time.
            if (CurrentPage != null && _pageModels.ContainsKey(CurrentPage.GetType()))
            {
                // This return exits the whole method, so the WakeTab and ShouldAppear calls below
                // are skipped too while tabs are being replaced.
                if (_tabsChanging == true)
                    return;
                // SetValue is used directly, bypassing the SelectedPage setter; SelectTabChanged
                // then sees the page is already current and does nothing more.
                this.SetValue(SelectedPageProperty, CurrentPage);
                // GetMethod with an empty type array finds only a public parameterless SwapToTab,
                // so view models without one are skipped.
                var methodInfo = CurrentPage.BindingContext?.GetType().GetMethod("SwapToTab", new Type[] {});
                if (methodInfo != null)
                    (CurrentPage.BindingContext as object).Invoke("SwapToTab");
            }
            else if (CurrentPage != null)
                _pageModels.AddReplace(CurrentPage.GetType(), CurrentPage.BindingContext);
            // WakeTab is looked up on the page itself, not its binding context, and runs on first
            // visits as well as revisits.
            var methodInfo2 = CurrentPage?.GetType().GetMethod("WakeTab", new Type[] { });
            if (methodInfo2 != null)
                CurrentPage.Invoke("WakeTab");
            // ShouldAppear is called only on Android.
            if (Device.OS == TargetPlatform.Android)
            {
                var methodInfo3 = CurrentPage?.GetType().GetMethod("ShouldAppear", new Type[] { });
                if (methodInfo3 != null)
                    CurrentPage.Invoke("ShouldAppear");
            }
        }

        /// <summary>
        /// Default is true; subclasses may override it.
        /// </summary>
        public virtual bool ShouldUseCommonButtons() => true;
        public IObservable<LogMessage<Exception>> Errors => _reportsStatus.Errors;
        public IObservable<LogMessage<string>> Information => _reportsStatus.Information;
        public string ReporterName => GetType().Name;
        public void OnError(Exception exception) => _reportsStatus.OnError(exception);
        public void OnError(string exceptionMessage, params object[] args) => _reportsStatus.OnError(exceptionMessage, args);
        public void OnError(Exception innerException, string exceptionMessage, params object[] args) => _reportsStatus.OnError(innerException, exceptionMessage, args);
        public void OnInformation(string info, params object[] args) => _reportsStatus.OnInformation(info, args);
        public void OnWarning(string info, params object[] args) => _reportsStatus.OnWarning(info, args);
        public void OnVerbose(string info, params object[] args) => _reportsStatus.OnVerbose(info, args);
        public void OnDispose(IDisposable me)
        {
            ManagedResources.Add(me);
        }

        public void Dispose()
        {
            // Repeat calls return here, so resources are disposed at most once.
            if (_isDisposed)
                return;

            _isDisposed = true;
            Tabs.ForEach(page =>
                         { 
                                page = null; 
                         }); 
            // Disposes everything collected through OnDispose, then clears the list so no
            // reference remains.
            ManagedResources.DisposeAll();
            ManagedResources.Clear();
        }
    }
}
