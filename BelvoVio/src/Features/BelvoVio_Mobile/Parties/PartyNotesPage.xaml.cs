/*
 * Code-behind for a notes page that scrolls its list to the first message whenever the bound
 * model's message collection changes, and clears row selection. The model and handler are kept in
 * fields on appearing so disappearing can unsubscribe with the same references.
 */
using System.Collections.Specialized;
using System.Linq;
using BelvoVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartyNotesPage : ContentPage
    {
        private PartyNotesPageModel _notesModel;

        private NotifyCollectionChangedEventHandler _messagesChanged;

        public PartyNotesPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            var context = BindingContext as PartyNotesPageModel;
            // The handler is attached on appearing and removed on disappearing.
            _notesModel = context;
            _messagesChanged = (sender, e) =>
            {
                var mostRecentMessage = context.Messages.FirstOrDefault();
                if (mostRecentMessage != null)
                    listView.ScrollTo(mostRecentMessage, ScrollToPosition.Start, true);
            };
            context.Messages.CollectionChanged += _messagesChanged;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            if (_notesModel != null && _messagesChanged != null)
            {
                // Removal works only with the same delegate instance, which is why the lambda is
                // kept in a field.
                _notesModel.Messages.CollectionChanged -= _messagesChanged;
                _messagesChanged = null;
            }
            base.OnDisappearing();
        }

        private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting the selection to null raises this event again with a null item; the check
            // stops that from looping.
            if (e.SelectedItem != null)
                listView.SelectedItem = null;
        }
    }
};
