/*
 * Page model for the party notes tab. It lists a party's messages and notes and offers a command
 * to start a client note. Configure must run before Show, because Show reads NameId and fills the
 * Messages collection that Configure creates. Show subscribes to the party's data and rebuilds the
 * list, newest first, on each update. It returns a disposable that stops those updates.
 */
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Component;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using BelvoVio.Features.BelvoVio_Mobile.Notes;
using BelvoVio.GraphQL.App;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.Features.BelvoVio_Mobile.Parties;
using Autofac;

using System.Reactive.Disposables;
using MelnoMex.Common.Client.Reactions;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	public class PartyNotesPageModel : OutputViewModel, IViewModelWithCfg<PartyDetailsCfg>
	{
		private PartySummary _summary;
		private List<MessageCellModel> _partyMessages;
        private ObservableCollectionFast<MessageCellModel> _messages;
        private int _nameId;
		private ICommand _createNoteCommand;

		public PartyNotesPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
		}

		/// <summary>
		/// Replaces both collections and sets IsLoading, so a reused model shows no messages from
		/// an earlier party while it waits for the first update.
		/// </summary>
		public void Configure(PartyDetailsCfg cfg)
		{
			NameId = cfg.NameId;
			PartyMessages = new List<MessageCellModel>();
			Messages = new ObservableCollectionFast<MessageCellModel>();
			IsLoading = true;
			Summary = cfg.Summary;
		}
		public PartySummary Summary
		{
			get => _summary;
			set
			{
				if (Equals(_summary, value)) return;
				_summary = value;
				OnPropertyChanged(nameof(Summary));
			}
		}
		public List<MessageCellModel> PartyMessages
		{
			get => _partyMessages;
			set
			{
				// List<T> keeps reference equality, so a newly built list always raises the change
				// even when its contents match.
				if (Equals(PartyMessages, value)) return;
				_partyMessages = value;
				OnPropertyChanged(nameof(PartyMessages));
			}
		}
		public ObservableCollectionFast<MessageCellModel> Messages
		{
			get => _messages;
			set
			{
				if (Equals(Messages, value)) return;
				_messages = value;
				OnPropertyChanged(nameof(Messages));
			}
		}
		public int NameId
		{
			get => _nameId;
			set
			{
				if (_nameId == value) return;
				_nameId = value;
				OnPropertyChanged(nameof(NameId));
			}
		}

		/// <summary>
		/// A new array is built on each read.
		/// </summary>
		public object[] MessageFilterType => new object[]
		{
			MessageFilters.All,
			MessageFilters.Messages,
			MessageFilters.Notes
		};

		public ICommand CreateNoteCommand
		{
			get => _createNoteCommand;
			set
			{
				if (Equals(_createNoteCommand, value)) return;
				_createNoteCommand = value;
				OnPropertyChanged(nameof(CreateNoteCommand));
			}
		}

		public void SwapToTab()
		{
			_publish(new NavigationEvent { ToPage = nameof(PartyNotesPageModel) });
			Analytics.TrackEvent("View Party Notes", new Dictionary<string, string>
			{
				{ "Tenant", _app.User.TenantId }
			});
		}

		public override IDisposable Show()
		{
			var disposable = new CompositeDisposable();
			// A NameId of zero skips the subscription entirely, so IsLoading stays true. The
			// subscription is added to the returned disposable, so disposing that disposable ends
			// the updates.
			if (NameId != 0)
				_app.Party.GetNameSubscription(NameId)
					.UpdateUIWith(m =>
					{
						// An update with no party or no messages is ignored, and the previous list
						// and loading state are kept.
						if (m?.Messages == null) return;

						// A missing date becomes default(DateTime), the earliest value, so
						// messages are ordered newer, then older, then undated.
						PartyMessages = m.Messages.OrderByDescending(s => (DateTimeOffset?)s.Date ?? default(DateTime)).Select(s => new MessageCellModel(s, _app.User.IsInternal)).ToList();
						// The existing collection is refilled in place, so bound views keep the
						// same instance.
						Messages.ClearAndAddRange(PartyMessages);
						IsLoading = false;
					})
					.Until<Party>(OnError)
					.DisposedBy(disposable);

			// The command is rebuilt on every Show.
			CreateNoteCommand = _publish.OnExecute<NavigationAction>(a =>
			{
				Analytics.TrackEvent("Start Client Note", new Dictionary<string, string>
				{
					{ "Custom", false.ToString() },
					{ "Tenant", _app.User.TenantId }
				});
				// Summary and NameId are read when the command runs, not when Show ran. NameId is
				// passed as the note's Key.
				return _nav.Push<CreateClientNotePageModel, CreateClientNotePageModel.Cfg>(new CreateClientNotePageModel.Cfg { Summary = Summary, Key = NameId});
			});

			return disposable;
		}
	}
}
