/*
 * Builds the party summary page in code: an individual card, an organisation card and a map web
 * view, stacked in a white scroll view. Every binding is by property name with no explicit source,
 * so all of them resolve against the BindingContext the page hands down to its children.
 */
using BelvoVio.Controls;
using BelvoVio.Converters;
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	/// <summary>
	/// Summary tab of a party: the individual's or the organisation's card (whichever the party
	/// is) and, while ShowMap is set, the map of its address. Binds to PartySummaryPageModel.
	/// </summary>
	public class PartySummaryPage : ContentPage
	{
		public PartySummaryPage()
		{
			var individual = new RvMatterIndividualCard();
			individual.SetBinding(RvMatterIndividualCard.IndividualProperty, nameof(PartySummaryPageModel.Individual));
			// Visibility comes from the same Individual property through NullToBoolConverter, not
			// from a separate flag on the page model.
			individual.SetBinding(IsVisibleProperty, nameof(PartySummaryPageModel.Individual), converter: new NullToBoolConverter());
			// Both cards' phone, address and email commands bind to the same three page-model
			// commands.
			BindCommands(individual, RvMatterIndividualCard.PhoneCommandProperty, RvMatterIndividualCard.AddressCommandProperty, RvMatterIndividualCard.EmailCommandProperty);

			var organisation = new RvMatterOrganisationCard();
			organisation.SetBinding(RvMatterOrganisationCard.OrganisationProperty, nameof(PartySummaryPageModel.Organisation));
			organisation.SetBinding(IsVisibleProperty, nameof(PartySummaryPageModel.Organisation), converter: new NullToBoolConverter());
			BindCommands(organisation, RvMatterOrganisationCard.PhoneCommandProperty, RvMatterOrganisationCard.AddressCommandProperty, RvMatterOrganisationCard.EmailCommandProperty);

			// The height is fixed at 200, and visibility follows ShowMap alone, whether or not
			// MapURL has a value.
			var map = new WebView { HeightRequest = 200 };
			map.SetBinding(WebView.SourceProperty, nameof(PartySummaryPageModel.MapURL));
			map.SetBinding(IsVisibleProperty, nameof(PartySummaryPageModel.ShowMap));

			Content = new ScrollView
			{
				Content = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					BackgroundColor = Color.White,
					Padding = 10,
					Children = { individual, organisation, map }
				}
			};
		}

		private static void BindCommands(BindableObject card, BindableProperty phone, BindableProperty address, BindableProperty email)
		{
			card.SetBinding(phone, nameof(PartySummaryPageModel.PhoneCommand));
			card.SetBinding(address, nameof(PartySummaryPageModel.AddressCommand));
			card.SetBinding(email, nameof(PartySummaryPageModel.EmailCommand));
		}
	}
}
