using System;
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Navigation;
using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Navigation.Pages
{
    /// <summary>
    /// Base of the app's page models. A page model reads and changes the app through _app, moves
    /// between pages by publishing what _nav returns, publishes its user actions through _publish
    /// and reacts to published events with OnReactionTo. The event manager hands it _publish and
    /// the event stream when the container makes it.
    ///
    /// Lifecycle, driven by the page: Show when it appears (what it returns is disposed on Hide),
    /// ShowLongRunning for slower set-up, Hide when it goes, Dispose when it is dropped.
    /// Everything added to OnHide is disposed on Hide.
    /// </summary>
    public class RxnViewModel : ReportsStatus, IRxnPageModel, IViewModel, INotifyPropertyChanged, IEventPublisher<IEvent>, IEventSubscriber<IEvent>
    {
        protected readonly AppController _app;
        protected readonly INavigationService<IRxnPageModel> _nav;
        protected Action<IEvent> _publish;

        /// <summary>
        /// This page model as the asker of a question, so that replies addressed to it can be told
        /// apart with IsFor(me).
        /// </summary>
        protected readonly RxnSource me = new RxnSource();

        private IObservable<IEvent> _events = Observable.Never<IEvent>();

        /// <summary>
        /// Events handed to this page model alone: its reactions see them as if published.
        /// </summary>
        protected readonly ISubject<IEvent> Input = new Subject<IEvent>();
        private IDisposable _shown;
        private string _pageTitle;
        private bool _isLoading;
        private string _icon;

        public event PropertyChangedEventHandler PropertyChanged;

        public RxnViewModel(AppController app, INavigationService<IRxnPageModel> nav)
        {
            _app = app;
            _nav = nav;
            OnHide = new CompositeDisposable();
        }

        /// <summary>
        /// For a page model that never moves between pages: it has no _nav.
        /// </summary>
        public RxnViewModel(AppController app) : this(app, null)
        {
        }

        /// <summary>
        /// Disposed, and made anew, each time the page hides.
        /// </summary>
        protected CompositeDisposable OnHide { get; private set; }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (_pageTitle == value) return;
                _pageTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The image a tab shows for this page.
        /// </summary>
        public string Icon
        {
            get { return _icon; }
            set
            {
                if (_icon == value) return;
                _icon = value;
                OnPropertyChanged();
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading == value) return;
                _isLoading = value;
                OnPropertyChanged();
            }
        }

        public void ConfigurePublishFunc(Action<IEvent> eventFunc)
        {
            _publish = eventFunc;
        }

        public void ConfigureEventSource(IObservable<IEvent> events)
        {
            _events = events;
        }

        /// <summary>
        /// Every event published from now on.
        /// </summary>
        public IObservable<IEvent> OnReaction()
        {
            return _events.Merge(Input);
        }

        /// <summary>
        /// Every T published from now on (OnReaction&lt;IEvent&gt;() is every event).
        /// </summary>
        public IObservable<T> OnReaction<T>()
        {
            return OnReactionTo<T>();
        }

        /// <summary>
        /// Every T published from now on, observed on the scheduler when one is given.
        /// </summary>
        public IObservable<T> OnReactionTo<T>(IScheduler scheduler = null)
        {
            var events = OnReaction().OfType<T>();
            return scheduler == null ? events : events.ObserveOn(scheduler);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged for the calling property, only when it
        /// differs from the stored one.
        /// </summary>
        protected void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged(propertyName);
        }

        public virtual void Create()
        {
        }

        public virtual IDisposable Show()
        {
            return Disposable.Empty;
        }

        public virtual IObservable<IDisposable> ShowLongRunning()
        {
            return Observable.Return(Disposable.Empty);
        }

        /// <summary>
        /// Called by the page as it appears: runs Show and ShowLongRunning and keeps what they
        /// give until Hide.
        /// </summary>
        public void Appear()
        {
            _shown?.Dispose();
            var shown = new CompositeDisposable();
            _shown = shown;

            shown.Add(Show() ?? Disposable.Empty);
            shown.Add(ShowLongRunning()?.Subscribe(shown.Add, OnError) ?? Disposable.Empty);
        }

        public virtual void Hide()
        {
            _shown?.Dispose();
            _shown = null;
            OnHide.Dispose();
            OnHide = new CompositeDisposable();
        }

        /// <summary>
        /// Called by the page just before it appears, ahead of Show.
        /// </summary>
        public virtual void WillAppear()
        {
        }

        public virtual void BackgroundShow()
        {
        }

        public virtual void Sleep()
        {
        }

        public virtual void Wake()
        {
        }

        public override void Dispose()
        {
            Hide();
            base.Dispose();
        }
    }
}
