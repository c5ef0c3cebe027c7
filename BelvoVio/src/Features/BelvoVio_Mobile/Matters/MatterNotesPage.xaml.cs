/*
 * Shows a matter's notes page. On appearing it clears the matter notification setting and keeps
 * the list scrolled to the first message whenever the message collection changes, removing that
 * subscription on disappearing. Notes are saved through the bound model's save command, from
 * either the entry's completion or the button press, which then empties the editor text.
 */
using System;
using System.Collections.Specialized;
using System.Reactive.Linq;
using BelvoVio.Controls;
using BelvoVio.GraphQL;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    public partial class MatterNotesPage
    {
        private AppController _appController;

        private MatterNotesPageModel _notesModel;

        /// <summary>
        /// Kept with _notesModel so OnDisappearing can detach the exact delegate OnAppearing
        /// attached; a new lambda would not match it.
        /// </summary>
        private NotifyCollectionChangedEventHandler _messagesChanged;
        
        private AppController _app 
        {
            get
            { return _appController; }
            set
            {
                // Assigning the same controller again raises no change notification.
                if (Equals(_appController, value))
                {
                    return;
                }
                _appController = value;
                OnPropertyChanged("_app");
            }
        }

        public MatterNotesPage (AppController app)
		{
            _app = app;
		    InitializeComponent ();
        }

        protected override void OnAppearing()
        {

            // Clears the pending matter notification each time the page is shown.
            _app.Settings.MatterNotification= null;

            var model = BindingContext as MatterNotesPageModel;
            // The list is rotated 180 degrees, so item 0 is drawn at the bottom and scrolling to
            // it shows the newest message. The handler is attached on appearing and removed on
            // disappearing.
            _notesModel = model;
            _messagesChanged = (sender, e) =>
            {                
                // Guards index 0, since the collection also raises this event when it is emptied.
                if (model.MessagesAll.Count > 0)
                {
                    MessageCellModel MessageCell = model.MessagesAll[0];
                    listView.ScrollTo(MessageCell, ScrollToPosition.Start, true);
                }

            };
            model.MessagesAll.CollectionChanged += _messagesChanged;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            if (_notesModel != null && _messagesChanged != null)
            {
                _notesModel.MessagesAll.CollectionChanged -= _messagesChanged;
                _messagesChanged = null;
            }
            base.OnDisappearing();
        }


        private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // Clearing the selection raises this event again with a null item; the null check
                // stops that second call.
                listView.SelectedItem = null;
            }
        }

        void Entry_OnCompleted (object sender, EventArgs e)
		{
            var model = BindingContext as MatterNotesPageModel;

            if (model.SaveCommand.CanExecute(null))
            {
                model.SaveCommand.Execute(null);
                // Editor text is cleared only when the command could run, so unsaved text stays in
                // the editor.
                model.EditorBody = "";
            }

        }

  
        void AnimatedButton_OnPressed(object sender, EventArgs e)
        {
            var model = BindingContext as MatterNotesPageModel;
            if (model.SaveCommand.CanExecute(null))
            {
                model.SaveCommand.Execute(null);
                model.EditorBody = "";
            }
            // Runs even when nothing was saved.
            MessageEntry.Unfocus();

        }

    }
}
