/*
 * Converts app events into on-screen feedback through IUserDialogs: alert, confirm and prompt
 * dialogs, loading spinners and toasts, plus scheduled notifications through the optional
 * INotification service. Each Process method returns an observable whose body hands the dialog
 * call to RxRvApp.UIScheduler, and dialog callbacks then emit follow-up events to the observer or
 * run actions carried by the event. DialogAlert events are not shown directly. They pass through
 * _alertQueue, whose pipeline is built in the constructor and tied to _onAlertDismissed, which
 * each shown alert's OK action signals. The two loading processors share the _isLoading flag, and
 * error events are rewritten into DialogAlert or ToastAlert events with friendlier text.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Acr.UserDialogs;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Common.Client.Extensions;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Core.Interfaces.Logging;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Controls.Notifications;
using BelvoVio.Features.Navigation;
using Xamarin.Essentials;

namespace BelvoVio.Features.Alerts
{
    /// <summary>
    /// Turns app events into dialogs, toasts, loading spinners and scheduled notifications, and
    /// publishes follow-up events through the function set by ConfigurePublishFunc.
    /// </summary>
    public class UserAlertOrchestrator : ReportsStatus,
                                         IEventProcessor<ToastAlert>,
                                         IEventProcessor<ToggleIsLoading>,
                                         IEventProcessor<ToggleOffLoading>,
                                         IEventProcessor<DialogAlert>,
                                         IEventProcessor<UserQuestion>,
                                         IEventProcessor<UserInput>,
                                         IEventProcessor<UserError>,
                                         IEventProcessor<UserAlertMessage>,
                                         IEventProcessor<AppError>,
                                         IEventProcessor<NotificationAlert>,
                                         IEventProcessor<UpdateApp>,
                                         IEventProcessor<ConnectivityNotification>,
                                         IEventPublisher<IEvent>
    {
        /// <summary>
        /// Used for every dialog, spinner and toast call below.
        /// </summary>
        private readonly IUserDialogs _userDialogs;
        /// <summary>
        /// Optional; when the constructor receives null, NotificationAlert events are dropped
        /// without error.
        /// </summary>
        private readonly INotification _notificationService;
        /// <summary>
        /// Stays null until ConfigurePublishFunc is called, and an alert's OnOk event is published
        /// through it, so it must be set before any such alert is dismissed.
        /// </summary>
        private Action<IEvent> _publish;
        /// <summary>
        /// Entry point of the dialog pipeline built in SetupDialogAlertQueue; Process(DialogAlert)
        /// pushes into it instead of showing the alert.
        /// </summary>
        private readonly Subject<DialogAlert> _alertQueue = new Subject<DialogAlert>();
        /// <summary>
        /// Signalled from each shown alert's OK action and passed to Throttle in the queue
        /// pipeline, linking the pipeline's pacing to the user dismissing alerts.
        /// </summary>
        private readonly Subject<Unit> _onAlertDismissed = new Subject<Unit>();

        /// <summary>
        /// The alert pipeline is subscribed here, before ConfigurePublishFunc can run; that works
        /// because the pipeline reads _publish only when an alert is shown, not when it is built.
        /// </summary>
        public UserAlertOrchestrator(IUserDialogs userDialogs,INotification notificationService = null)
        {
            _userDialogs = userDialogs;
            _notificationService = notificationService;
            SetupDialogAlertQueue();
        }

        /// <summary>
        /// May be called after construction, since every alert shown later picks up the current
        /// value of _publish.
        /// </summary>
        public void ConfigurePublishFunc(Action<IEvent> eventFunc)
        {
            _publish = eventFunc;
        }

        public IObservable<IEvent> Process(ToastAlert @event)
        {
            return null;
        }

        private bool _isLoading = false;

        /// <summary>
        /// Acts as a toggle, not a show command: with the flag clear it shows the spinner with the
        /// event's message, or "Loading" when that is null, and with the flag set it hides it.
        /// Example: two ToggleIsLoading events in a row leave no spinner, but a ToggleOffLoading
        /// between them makes the second one show it again.
        /// </summary>
        public IObservable<IEvent> Process(ToggleIsLoading @event)
        {
            return RrObservable.Create<IEvent>(() =>
                                       {
                                           if (!_isLoading)
                                           {
                                               // The flag is set before the UI call is queued, so
                                               // it tracks the requested state rather than what is
                                               // on screen.
                                               _isLoading = true;

                                               RxRvApp.UIScheduler.Run(() =>
                                               {
                                                   _userDialogs.ShowLoading(@event.Message??"Loading");
                                               });
                                           }
                                           else
                                           {
                                               // Clearing the flag here lets the next toggle show
                                               // the spinner again.
                                               _isLoading = false;

                                               RxRvApp.UIScheduler.Run(() =>
                                               {
                                                   _userDialogs.HideLoading();
                                               });
                                           }
                                       });
        }

        /// <summary>
        /// Builds the long-lived subscription behind DialogAlert events: alerts go through
        /// BufferFirstLastDistinct keyed by Content + Title with a 1.5 second window, then Throttle
        /// on _onAlertDismissed, then ShowAlert. Example key: Title "Sync" and Content "Failed"
        /// give "FailedSync". Errors in the chain go to OnError from ReportsStatus, and DisposedBy
        /// ties the subscription to this object's lifetime.
        /// </summary>
        public void SetupDialogAlertQueue()
        {
            _alertQueue.BufferFirstLastDistinct(e => e.Content + e.Title, TimeSpan.FromSeconds(1.5))
                       .Throttle(_onAlertDismissed)
                       .Do(e => ShowAlert(e, _publish))
                       .Until(OnError)
                       .DisposedBy(this);
        }

        /// <summary>
        /// The returned observable's body only enqueues the alert; showing happens later, in the
        /// queue pipeline.
        /// </summary>
        public IObservable<IEvent> Process(DialogAlert @event)
        {
            return RrObservable.Create<IEvent>(() => _alertQueue.OnNext(@event));
        }

        /// <summary>
        /// Shows one alert with an OK button on the UI scheduler and returns the subscription to
        /// that scheduled call. On OK, the event's OnOk, if any, is handed to publish, and only
        /// then is _onAlertDismissed signalled.
        /// </summary>
        public IDisposable ShowAlert(DialogAlert @event, Action<IEvent> publish)
        {
            return RxRvApp.UIScheduler.Run(() => _userDialogs.Alert(new AlertConfig().SetTitle(@event?.Title)
                                                                                     .SetMessage(@event?.Content)
                                                                                     .SetOkText(AppResources.Ok)
                                                                                     .SetAction(() =>
                                                                                     {
                                                                                         if (@event.OnOk != null)
                                                                                         {
                                                                                             publish(@event.OnOk);
                                                                                         }
                                                                                         // Signalled after publishing, so the pipeline sees
                                                                                         // the dismissal only once OnOk has been handed off.
                                                                                         _onAlertDismissed.OnNext(Unit.Default);
                                                                                     })))
                          .Subscribe();
        }

        /// <summary>
        /// Asks a yes/no question and, when the user answers, emits the event's Ok or Cancel and
        /// completes. Buttons default to "Yes" and "No" when the event leaves them null; the
        /// returned disposable is the subscription to the scheduled Confirm call.
        /// </summary>
        public IObservable<IEvent> Process(UserQuestion @event)
        {
            return RrObservable.Create<IEvent>((o) =>
                                               {
                                                   return RxRvApp.UIScheduler.Run(() => _userDialogs.Confirm(new ConfirmConfig
                                                   {
                                                       Message = @event.Content,
                                                       Title = @event.Title,
                                                       OkText = @event.OkText??"Yes",
                                                       CancelText = @event.CancelText??"No",
                                                       OnAction = ok =>
                                                       {
                                                           OnVerbose("User choose {0}",
                                                                     ok?"YES": "NO");

                                                           // Ok and Cancel are events carried by the question
                                                           // itself; whichever matches the answer is passed on
                                                           // unchanged.
                                                           o.OnNext(ok
                                                                        ? @event.Ok
                                                                        : @event.Cancel);

                                                           o.OnCompleted();
                                                       }
                                                   })).Subscribe();
                                               });
        }
        /// <summary>
        /// Same confirm flow as UserQuestion, but the defaults are the Ok and Cancel resource texts
        /// and nothing is sent to the observer: confirming runs the event's UpdateAction and
        /// cancelling only logs.
        /// </summary>
        public IObservable<IEvent> Process(UpdateApp @event)
        {
            return RrObservable.Create<IEvent>((o) =>
                                               {
                                                   return RxRvApp.UIScheduler.Run(() =>
                                                                                      _userDialogs.Confirm(new ConfirmConfig
                                                                                                               {
                                                                                                                   Message = @event.Content,
                                                                                                                   Title = @event.Title,
                                                                                                                   OkText = @event.OkText??AppResources.Ok,
                                                                                                                   CancelText = @event.CancelText??AppResources.Cancel,
                                                                                                                   OnAction = ok =>
                                                                                                                              {
                                                                                                                                  OnVerbose("User choose {0}",
                                                                                                                                            ok?@event.OkText: @event.CancelText);
                                                                                                                                  if (ok)
                                                                                                                                  {
                                                                                                                                      @event.UpdateAction.Invoke();
                                                                                                                                  }
                                                                                                                              }
                                                                                                               })).Subscribe();


                                               });
        }


        /// <summary>
        /// Prompts for text. Without OnEnterAction the answer goes back as a UserAnswer event
        /// carrying the text on OK and null on cancel; with OnEnterAction the text goes to that
        /// action instead and no event is emitted. The observer is completed after the user
        /// responds in both cases.
        /// </summary>
        public IObservable<IEvent> Process(UserInput @event)
        {
            return RrObservable.Create<IEvent>((o) =>
                                               {
                                                   return  RxRvApp.UIScheduler.Run(() => _userDialogs.Prompt(new PromptConfig
                                                   {
                                                       Message = @event.Content,
                                                       Title = @event.Title,
                                                       OkText = AppResources.Ok,
                                                       CancelText = AppResources.Cancel,
                                                       OnAction = result =>
                                                                  {
                                                                      // The entered text is logged even when the user
                                                                      // cancels.
                                                                      OnVerbose("User entered {0} and choose {1}",
                                                                                result.Text,
                                                                                result.Ok
                                                                                    ? "YES"
                                                                                    : "NO");

                                                                      if (@event.OnEnterAction == null)
                                                                      {
                                                                          o.OnNext(new UserAnswer(@event,
                                                                                                  result.Ok
                                                                                                      ? result.Text
                                                                                                      : null));
                                                                      }
                                                                      else if (result.Ok)
                                                                      {
                                                                          // The raw text is passed only when the user pressed
                                                                          // OK.
                                                                          @event.OnEnterAction.Invoke(result.Text);
                                                                      }

                                                                      o.OnCompleted();
                                                                  }
                                                   })).Subscribe();
                                               });
        }

        /// <summary>
        /// Rewrites known error texts through MakeUserFriendlyKnownErrors and re-emits the result
        /// as a DialogAlert event that keeps the original title.
        /// </summary>
        public IObservable<IEvent> Process(UserError @event)
        {
            return new DialogAlert(MakeUserFriendlyKnownErrors(@event.Content),@event.Title).ToObservable();
        }

        /// <summary>
        /// Picks the presentation by whether the text was recognised: an unchanged message becomes
        /// an Error-level toast with the raw content, and a rewritten one becomes a DialogAlert.
        /// Example: "Request failed [500]" is rewritten to the server message and shown as a
        /// dialog, while "Index out of range" stays as it is and becomes a toast. Null content maps
        /// to the unknown-error text, which differs from null, so it also becomes a dialog.
        /// </summary>
        public IObservable<IEvent> Process(AppError @event)
        {
            var message = MakeUserFriendlyKnownErrors(@event.Content);
            IEvent res;
            if (message == @event.Content)
            {
                res = new ToastAlert("Error!",@event.Content,LogLevel.Error);
            }
            else
            {
                res = new DialogAlert(message);
            }
            return res.ToObservable();
        }

        /// <summary>
        /// Checks run in order and the first match wins: null, then "[500]" matched
        /// case-sensitively, then connection-related keywords matched ignoring case; anything else
        /// is returned unchanged. Example: "Connection failed [500]" gets the server text because
        /// the [500] check comes first, while "Host unreachable" gets the connection text.
        /// </summary>
        private string MakeUserFriendlyKnownErrors(String message)
        {
            if (message == null)
            {
                return "An unknown error has occured";
            }
            else if (message.Contains("[500]"))
            {
                return "There has been an error on the server. This has been logged. Please try again later. If the problem persists please contact your system administrator.";
            }
            else if (message.Contains("connection", StringComparison.OrdinalIgnoreCase) ||
                     message.Contains("one or more errors", StringComparison.OrdinalIgnoreCase) || 
                     message.Contains("hostname", StringComparison.OrdinalIgnoreCase) ||
                     message.Contains("unreachable", StringComparison.OrdinalIgnoreCase) || 
                     message.Contains("foundation", StringComparison.OrdinalIgnoreCase) || 
                     message.Contains("resolution", StringComparison.OrdinalIgnoreCase))
            {
                return "Can't connect to the server. Ensure you are connected to the Internet and not behind a firewall or proxy.";
            }
            else
            {
                 return message;
            }
        }

        /// <summary>
        /// Hide-only counterpart of ToggleIsLoading: it hides the spinner only while _isLoading is
        /// set, so repeated calls after the first do nothing and it never shows a spinner.
        /// </summary>
        public IObservable<IEvent> Process(ToggleOffLoading @event)
        {
            return RrObservable.Create<IEvent>(() =>
                                       {
                                           if (_isLoading)
                                           {
                                               _isLoading = false;
                                               RxRvApp.UIScheduler.Run(() =>
                                                                       {
                                                                           _userDialogs.HideLoading();
                                                                       });
                                           }
                                       });
        }

        /// <summary>
        /// Schedules a notification at TimeToDisplay with the event's title and message, but only
        /// when a notification service was supplied.
        /// </summary>
        public IObservable<IEvent> Process(NotificationAlert @event)
        {
            _notificationService?.SetNotification(@event.TimeToDisplay,
                                                 @event.Title,
                                                 @event.Message);
            return null;
        }

        /// <summary>
        /// Shows a plain alert with a fixed "ok" button and bypasses _alertQueue, so it is neither
        /// buffered nor paced by dismissals and publishes nothing on OK.
        /// </summary>
        public IObservable<IEvent> Process(UserAlertMessage @event)
        {
            return RrObservable.Create<IEvent>(o => RxRvApp.UIScheduler.Run(() => _userDialogs.Alert(@event.Message,
                                                                                                     @event.Title,
                                                                                                     "ok")).Subscribe());
        }

        /// <summary>
        /// Ignores the event's contents and reads Connectivity.NetworkAccess at the moment the UI
        /// call runs. Unknown, None and Local count as offline and show "No Connection" for ten
        /// minutes; ConstrainedInternet and Internet show "Reconnected" for one second.
        /// </summary>
        public IObservable<IEvent> Process(ConnectivityNotification @event)
        {

            return RrObservable.Create<IEvent>(o=> RxRvApp.UIScheduler.Run(() =>
                                                                               {
                                                                                   // Declared before the Toast calls so the toast
                                                                                   // actions can capture it; by the time the user taps
                                                                                   // a toast, it holds the disposable returned by Toast
                                                                                   // rather than Disposable.Empty.
                                                                                   IDisposable dismiss = Disposable.Empty;

                                                                                   switch (Connectivity.NetworkAccess)
                                                                                   {
                                                                                       case NetworkAccess.Unknown:
                                                                                       case NetworkAccess.None:
                                                                                       case NetworkAccess.Local:
                                                                                           dismiss = _userDialogs.Toast(new ToastConfig("No Connection").SetDuration(TimeSpan.FromMinutes(10))
                                                                                                                            .SetAction(_ =>
                                                                                                                                       {
                                                                                                                                           // Tapping the toast dismisses it and completes the
                                                                                                                                           // observer.
                                                                                                                                           dismiss
                                                                                                                                               .Dispose();
                                                                                                                                           o.OnCompleted();
                                                                                                                                       }));
                                                                                           break;
                                                                                       case NetworkAccess.ConstrainedInternet:
                                                                                       case NetworkAccess.Internet:
                                                                                       
                                                                                           dismiss = _userDialogs.Toast(new ToastConfig("Reconnected").SetDuration(TimeSpan.FromSeconds(1))
                                                                                                                            .SetAction(_ =>
                                                                                                                                       {
                                                                                                                                           dismiss
                                                                                                                                               .Dispose();
                                                                                                                                           o.OnCompleted();
                                                                                                                                       }));
                                                                                           break;
                                                                                   }
                                                                               }).Subscribe());
        }
    }
}
