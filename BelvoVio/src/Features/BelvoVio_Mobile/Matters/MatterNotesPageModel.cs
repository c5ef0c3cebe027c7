/*
 * A view model for a matter's message list. Configure takes the matter from a MatterDetailsCfg and
 * creates the collections. WillAppear then subscribes to the matter's data and rebuilds a flat,
 * newest-first list and a date-grouped list each time data arrives or the filter changes. Saving a
 * note publishes a CreateNote event, which a reaction set up in WillAppear turns into an
 * AddMatterNote call. Each subscription is disposed by OnHide, so every WillAppear sets them up
 * again, and Configure must run first because the collections it creates are used without null
 * checks.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Component;
using BelvoVio.Controls;
using BelvoVio.Controls.Grouping;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Authentication;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile.Notes;
using BelvoVio.Features.Timesheet.Timeslip;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Interfaces.Client.Reactive;
using BelvoVio.GraphQL.App;
using BelvoVio.Features.Composition;
using BelvoVio.GraphQL.Client.Models.Matter;

using MelnoMex.Common.Client.Reactive;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    /// <summary>
    /// Binds to a MatterDetailsCfg through IViewModelWithCfg and backs the page's filter picker,
    /// grouped list and note editor.
    /// </summary>
    public class MatterNotesPageModel : RxnViewModel, IViewModelWithCfg<MatterDetailsCfg>
    {
        public MatterNotesPageModel(AppController app, INavigationService<IRxnPageModel> nav)
            : base(app, nav)
        {
            PageTitle = "Messages";
        }

        public void Configure(MatterDetailsCfg cfg)
        {
            // Zero is treated as "no matter": WillAppear skips the data subscription in that case.
            MatterId = cfg.MatterSummary.Id;
            MessageFilter = MessageFilters.All;
            MatterMessages = new System.Collections.Generic.List<MessageCellModel>();
            MessagesAll = new ObservableCollectionFast<MessageCellModel>();
            MessagesGrouped = new ObservableCollectionFast<Grouping<string, MessageCellModel>>();
            IsLoading = true;
            Summary = cfg.MatterSummary;
            // A new Guid is made on each Configure and is passed to AddMatterNote with every note
            // saved from this page.
            CurrentGuid = System.Guid.NewGuid();
        }

        Guid _currentGuid;
        public Guid CurrentGuid
        {
            get { return _currentGuid; }
            set
            {
                if (_currentGuid == value)
                    return;
                _currentGuid = value;
                OnPropertyChanged();
            }
        }

        MatterSummary _matterSummary;
        public MatterSummary Summary
        {
            get { return _matterSummary; }
            set
            {
                if (Equals(_matterSummary, value))
                    return;
                _matterSummary = value;
                OnPropertyChanged();
            }
        }

        System.Collections.Generic.List<MessageCellModel> _matterMessages;
        public System.Collections.Generic.List<MessageCellModel> MatterMessages
        {
            get { return _matterMessages; }
            set
            {
                if (Equals(MatterMessages, value))
                    return;
                _matterMessages = value;
                OnPropertyChanged();
            }
        }

        ObservableCollectionFast<MessageCellModel> _messagesall;

        public ObservableCollectionFast<MessageCellModel> MessagesAll
        {
            get { return _messagesall; }
            set
            {
                if (Equals(MessagesAll, value))
                    return;
                _messagesall = value;
                OnPropertyChanged();
            }
        }

        ObservableCollectionFast<Grouping<string, MessageCellModel>> _messagesgrouped;

        public ObservableCollectionFast<Grouping<string, MessageCellModel>> MessagesGrouped
        {
            get { return _messagesgrouped; }
            private set
            {
                if (Equals(MessagesGrouped, value))
                    return;
                _messagesgrouped = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each of these flags is derived from MessageFilter, and its setter raises change notices
        /// for all three.
        /// </summary>
        public bool ShowAll => MessageFilter == MessageFilters.All;

        public bool ShowInternal => MessageFilter == MessageFilters.Notes;

        public bool ShowExternal => MessageFilter == MessageFilters.Messages;

        public bool IsConnect => AppConst.AppVersion.IsConnect();

        int _matterId;
        public int MatterId
        {
            get { return _matterId; }
            set
            {
                if (_matterId == value)
                    return;
                _matterId = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// A new array is built on each get, in the order All, Messages, Notes.
        /// </summary>
        public object[] MessageFilterType
        {
            get { return new object[] { MessageFilters.All, MessageFilters.Messages, MessageFilters.Notes }; }
        }

        MessageFilters _messageFilter;
        public MessageFilters MessageFilter
        {
            get { return _messageFilter;}
            set
            {
                // Setting the same filter again returns early, so no notices are raised and no
                // reaction runs.
                if (_messageFilter == value)
                    return;
                _messageFilter = value;
                OnPropertyChanged(nameof(ShowAll));
                OnPropertyChanged(nameof(ShowInternal));
                OnPropertyChanged(nameof(ShowExternal));
                OnPropertyChanged();
            }
        }

        ICommand _createNoteCommand;
        public ICommand CreateNoteCommand
        {
            get { return _createNoteCommand;}
            set
            {
                if (Equals(_createNoteCommand, value))
                    return;
                _createNoteCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _saveCommand;
        public ICommand SaveCommand
        {
            get { return _saveCommand; }
            set
            {
                if (Equals(_saveCommand, value))
                    return;
                _saveCommand = value;
                OnPropertyChanged();
            }
        }

        string _editorBody;
        public string EditorBody
        {
            get { return _editorBody; }
            set
            {
                // string.Equals treats two nulls as equal and compares ordinally.
                if (string.Equals(_editorBody, value))
                    return;
                _editorBody = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The Connect build shows "Message" wording; every other build shows "Note".
        /// </summary>
        public string CreateMessage => !IsConnect ? "Create New Note" : "Create New Message";

        /// <summary>
        /// Publishes a navigation event to this page and records a tenant-tagged analytics event.
        /// </summary>
        public void SwapToTab()
        {
	        _publish(new NavigationEvent { ToPage = "MatterNotesPageModel" });

            Analytics.TrackEvent("View Matter Notes",
                new System.Collections.Generic.Dictionary<string, string>
                {
                    {"Tenant", _app.User.TenantId}
                });
        }

        public override void WillAppear()
        {
            // This stays true until the first result with messages arrives; with MatterId zero
            // nothing clears it here.
            IsLoading = true;

            if (MatterId != 0)
            {

                // The subscription is tied to OnHide, and each result is handled on the UI through
                // UpdateUIWith.
                _app.Matter
                    .GetFilenumberSubscription(MatterId, OnHide)
                    .UpdateUIWith(m =>
                    {
                        // The loading toggle is published even when the result has no messages.
                        _publish(new ToggleOffLoading());
                        // With no messages the previous lists and IsLoading stay as they were.
                        if (m?.Messages == null) return;
                        MatterMessages = null;
                        // Each message is wrapped with the current user's IsInternal flag, and the
                        // list is rebuilt on every result.
                        MatterMessages = m.Messages.Message.Select(s=> new MessageCellModel(s, _app.User.IsInternal)).ToList();
                        IsLoading = false;

                        // Messages keeps the cells whose Internal is false, and Notes keeps those
                        // where it is true; both are sorted newest first.
                        switch (MessageFilter)
                        {
                            case MessageFilters.All:
                                MessagesAll.ClearAndAddRange(MatterMessages.OrderByDescending(s => s.Message.Date));
                                break;
                            case MessageFilters.Messages:
                                MessagesAll.ClearAndAddRange(MatterMessages.Where(t=>!t.Internal).OrderByDescending(s => s.Message.Date));
                                break;
                            case MessageFilters.Notes:
                                MessagesAll.ClearAndAddRange(MatterMessages.Where(t=>t.Internal).OrderByDescending(s => s.Message.Date));
                                break;
                        }

                        // Grouping uses the calendar date of each message. Groups keep the order
                        // in which their keys first appear, so because the list is sorted newest
                        // first, the groups come out newest day first. Messages with no date sort
                        // last and share one null-key group.
                        var groups = from s in MessagesAll group s by s.Message.Date?.Date;
                        MessagesGrouped.Clear();
                        string header = "";
                        foreach (var g in groups)
                        {
                            // Today's group is headed "Today"; other days are formatted as day,
                            // short month name and four-digit year in the current culture; the
                            // null-date group gets an empty header.
                            header = g.Key == DateTime.Today ? "Today" : g.Key?.ToString("dd MMM yyyy") ?? "";
                            var group = new Grouping<string, MessageCellModel>(header, g.Select(s => s).ToList());
                            MessagesGrouped.Add(group);


                        }
                        IsLoading = false;

                    })
                    .Until(OnError)
                    .DisposedBy(OnHide);
            }


            // Re-filters the messages already loaded whenever MessageFilter changes, without
            // asking for new data. Until data arrives, MatterMessages is the empty list from
            // Configure, so no groups result.
            this.OnReaction(p => p.MessageFilter, true)
                .UpdateUIWith(filter =>
                {
                    // The setter's equality check makes this assignment a no-op for the value that
                    // triggered the reaction.
                    MessageFilter = filter;
                    switch (filter)
                    {
                        case MessageFilters.All:
                            MessagesAll.ClearAndAddRange(MatterMessages.OrderByDescending(s => s.Message.Date));
                            break;
                        case MessageFilters.Messages:
                            MessagesAll.ClearAndAddRange(MatterMessages.Where(t => !t.Internal).OrderByDescending(s => s.Message.Date));
                            break;
                        case MessageFilters.Notes:
                            MessagesAll.ClearAndAddRange(MatterMessages.Where(t => t.Internal).OrderByDescending(s => s.Message.Date));
                            break;
                    }

                    // These are the same grouping and header rules as in the data callback above,
                    // so a change to one should be made to both.
                    var groups = from s in MessagesAll group s by s.Message.Date?.Date;
                    MessagesGrouped.Clear();
                    string header = "";
                    foreach (var g in groups)
                    {
                        header = g.Key == DateTime.Today ? "Today" : g.Key?.ToString("dd MMM yyyy") ?? "";
                        var group = new Grouping<string, MessageCellModel>(header, g.Select(s => s).ToList());
                        MessagesGrouped.Add(group);


                    }

                })
                .Until(OnError)
                .DisposedBy(OnHide);
                   

            // Records a "Start File Note" analytics event, then pushes the note-creation page with
            // this matter's summary.
            CreateNoteCommand = _publish.OnExecute(_ =>
            {
                Analytics.TrackEvent("Start File Note",
                    new System.Collections.Generic.Dictionary<string, string>
                    {
                        {"Custom", "False"},
                        {"Tenant", _app.User.TenantId}
                    });
                return _nav.Push<CreateFileNotePageModel, CreateFileNotePageModel.Cfg>(new CreateFileNotePageModel.Cfg { Summary = Summary }, false);

            });

            // Only the editor text and the matter id are filled in; the note is marked external,
            // and Subject and NoteType keep their default values.
            SaveCommand = _publish.OnExecute(_=> new CreateNote
            {
                Body = EditorBody, 
                ForInternalUse = false, 
                Key = MatterId
                
            });



            // Handles every CreateNote event this page observes, including the one that
            // SaveCommand publishes. It shows a "Submitting" loading state, records analytics and
            // sends the note with the user's friendly name, the page's CurrentGuid and the Connect
            // flag.
            this.OnReactionTo<CreateNote>()
                .Do(note =>
                {
                    _publish(new ToggleIsLoading("Submitting"));
	                
                    Analytics.TrackEvent("Create File Note",
		                new System.Collections.Generic.Dictionary<string, string>
		                {
			                {"Tenant", _app.User.TenantId}
		                });
					_app.Matter.AddMatterNote(_app.User.FriendlyName, note.Subject, note.Body, note.ForInternalUse, note.Key, CurrentGuid, AppConst.AppVersion.IsConnect(), true);
				})
                .Until(OnError)
                .DisposedBy(OnHide);

        }

        /// <summary>
        /// Serves as both the action that SaveCommand publishes and the event that the reaction
        /// above consumes; Key carries the matter id.
        /// </summary>
        public class CreateNote : IAction, IEvent
        {
            /// <summary>
            /// This file sets and reads Subject, Body, ForInternalUse and Key, but never sets
            /// NoteType.
            /// </summary>
            public NoteType NoteType { get; set; }

            public string Subject { get; set; }
            public string Body { get; set; }
            public bool ForInternalUse { get; set; }
            public int Key { get; set; }
        }
    }
}
