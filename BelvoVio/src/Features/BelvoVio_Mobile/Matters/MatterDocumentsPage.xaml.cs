/*
 * Code-behind for a page of matter documents: appearing clears the matter notification and reports
 * any in-progress document viewing time to the view model, disappearing finishes document loading,
 * and list selections run the view model's document command.
 */
using System;
using Newtonsoft.Json;
using BelvoVio.Controls;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
	public partial class MatterDocumentsPage : LoadOnAppearPage
	{
		#region Properties

		private AppController _appController;

		AppController _app
		{
            set
			{
				// Skips the change notification when the same controller is assigned again.
				if (Equals(_appController, value)) return;
				_appController = value;
				OnPropertyChanged();
			}
            get => _appController;
        }

		#endregion


		#region Constructors

		/// <summary>
		/// Creates a new instance of this object.
		/// </summary>
		public MatterDocumentsPage(AppController app)
		{
			InitializeComponent();

			_app = app;
		}

		#endregion


		#region Functions

		protected override void OnAppearing()
		{
            _app.Settings.MatterNotification = null;
			if (BindingContext is MatterDocumentsPageModel model && model.LookingAtDoc)
			{
				// Elapsed time since the document was opened, e.g. opened at 10:00:00 and back at
				// 10:00:45 gives 45 seconds.
				var time = DateTime.Now - model.DocStartTime;

				model.DocTimerAction(time);
			}

			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			if (BindingContext is MatterDocumentsPageModel model)
				model.FinishLoadingDocumentAction();

			base.OnDisappearing();
		}

		#endregion


		#region Events handlers

		private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
				return;

			if (BindingContext is MatterDocumentsPageModel viewModel)
			{
				var type = e.SelectedItem.GetType();

				var jsonMatter = e.SelectedItem.ToJson();

				// Round-trips the selected item through JSON so any item with matching property
				// names becomes a DocumentCellModel.
				var doc = JsonConvert.DeserializeObject<DocumentCellModel>(jsonMatter);

				if (viewModel.DocumentSelectedCommand.CanExecute(jsonMatter))
					viewModel.DocumentSelectedCommand.Execute(doc);
			}

			// Clearing the selection lets the same row be tapped again; the resulting
			// null-selection event returns early above.
			ListView.SelectedItem = null;
		}

		#endregion
	}
}
