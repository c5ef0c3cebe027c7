/*
 * A Xamarin.Forms page that runs a caller-supplied load action when told to appear, and forwards a
 * tapped list item to the page model's select command.
 */
using System;
using Acr.UserDialogs;
using Newtonsoft.Json;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Matters.MatterList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MattersListPage : RvContentPage
	{
		private Action _loadPage;

		public Action LoadPage
		{
			get => _loadPage;
			set
			{
				// Assigning the same delegate again raises no change notification.
				if (Equals(_loadPage, value)) return;
				_loadPage = value;
				OnPropertyChanged("LoadPage");
			}
		}

		public MattersListPage()
		{
			InitializeComponent();
		}

		public void ShouldAppear()
		{
			LoadPage?.Invoke();
		}

		private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem != null)
			{
				var context = BindingContext as MattersListPageModel;

				var type = e.SelectedItem.GetType();
				var serObj = e.SelectedItem.ToJson();
				// The JSON round-trip converts any item with a matching shape into a
				// MatterListCellModel.
				var o = JsonConvert.DeserializeObject<MatterListCellModel>(serObj);
				if (context.SelectMatterCommand.CanExecute(serObj)) context.SelectMatterCommand.Execute(o);
				// Clearing the selection lets the same row be chosen again; the null selection
				// this produces is skipped by the check above.
				ListView.SelectedItem = null;
			}
		}
	}
}
