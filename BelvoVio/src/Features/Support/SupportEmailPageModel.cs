/*
 * Backs a support page where the user writes a message and sends it as an email. Show sets up the
 * commands and returns a disposable that holds the resume subscription, so the caller disposes it
 * to stop listening. On Android the page closes on the next AppResumed event after sending. On
 * other platforms it closes in the callback passed to SendSupportEmail.
 */
using System;
using System.Reactive.Disposables;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Controls;
using static BelvoVio.Features.Composition.EventPublishingOsBridge;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace BelvoVio.Features.Support
{
	public class SupportEmailPageModel : RxnViewModel
	{
		#region Presentation State

		private ICommand _doneCommand;
		public ICommand DoneCommand
		{
			get => _doneCommand;
			set
			{
				if (Equals(_doneCommand, value)) return;
				_doneCommand = value;
				OnPropertyChanged();
			}
		}

		private ICommand _sendCommand;
		public ICommand SendCommand
		{
			get => _sendCommand;
			set
			{
				if (Equals(_sendCommand, value)) return;
				_sendCommand = value;
				OnPropertyChanged();
			}
		}

		private Action<IEvent> _sendAction;
		public Action<IEvent> SendAction
		{
			get => _sendAction;
			set
			{
				if (Equals(_sendAction, value)) return;
				_sendAction = value;
				OnPropertyChanged();
			}
		}

		private string _content;
		public string Content
		{
			get => _content;
			set
			{
				if (string.Equals(_content, value)) return;
				_content = value;
				OnPropertyChanged();
			}
		}

		#endregion

		public SupportEmailPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
		}

		public override IDisposable Show()
		{
			var disposable = new CompositeDisposable();
			DoneCommand = _publish.OnExecute(_ => _nav.Pop(false), null);
			// The send command and the resume handler share this local flag, and each Show call
			// gets its own.
			var awaitingComposer = false;
			SendCommand =
				new Command(
					() =>
					{
						// This is set before sending, so the resume that follows the composer on
						// Android closes the page; on other platforms it stays false and resumes
						// are ignored.
						awaitingComposer = Device.OS == TargetPlatform.Android;
						BrowserExtensions.SendSupportEmail(Content, _app.User.UserName, _app.User.TenantId,
						_app.Settings.TimeslipContactInfo,
						() =>
						{
							// Android closes through the resume handler instead, so skipping it
							// here stops the page from being popped twice.
							if (Device.OS != TargetPlatform.Android)
							{
								_publish(_nav.Pop(false));
							}
						});
					});
			this.OnReactionTo<AppResumed>()
				.Subscribe(s =>
				{
					// The flag is cleared before popping, so later resumes, such as returning from
					// the background, don't pop again.
					if (!awaitingComposer) return;
					awaitingComposer = false;
					_publish(_nav.Pop(false));
				})
				.DisposedBy(disposable);
			return disposable;
		}
	}
}
