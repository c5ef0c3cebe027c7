/*
 * Shows a map page for one address. Configure stores the address and builds an HTML page that
 * embeds a map of it. Show sets up a command that geocodes the address and opens the device's map
 * app at the first match. Configure must run before the command executes, because both read
 * Address. Each property setter raises a change notification only when the new value differs from
 * the old one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using StringExtensions = System.StringExtensions;
using Uri = System.Uri;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace BelvoVio.Features.BelvoVio_Mobile
{   
    public class MapPageModel : OutputViewModel, IViewModelWithCfg<MapPageModel.Cfg>
    {
        public class Cfg : PropertiesBasedCfg
        {
            public bool ForDirections { get; set; }
            public string Address { get; set; }
        }

        private HtmlWebViewSource _mapURL;
        public HtmlWebViewSource MapURL
        {
            get
            {
                return _mapURL;
            }
            set
            {
                // Skipping equal values avoids redundant change notifications to bound views.
                if (Equals(_mapURL, value))
                {
                    return;
                }
                _mapURL = value;
                OnPropertyChanged();
            }
        }

        private string _address;
        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                // Ordinal comparison, so a change in letter case alone still counts as a new
                // value.
                if (string.Equals(_address, value, StringComparison.Ordinal))
                {
                    return;
                }
                _address = value;
                OnPropertyChanged();
            }
        }

        private ICommand _getDirectionsCommand;
        public ICommand GetDirectionsCommand
        {
            get
            {
                return _getDirectionsCommand;
            }
            set
            {
                if (Equals(_getDirectionsCommand, value))
                {
                    return;
                }
                _getDirectionsCommand = value;
                OnPropertyChanged();
            }
        }

		public void Configure(Cfg cfg)
		{
			Address = cfg.Address;

			// Uri.EscapeDataString throws on a null Address, so cfg.Address must be set. Escaping
			// keeps spaces or ampersands from breaking the query string, e.g. "1 A&B St" becomes
			// "1%20A%26B%20St".
			MapURL = new HtmlWebViewSource
			{
				Html = @"<html><body><iframe width=""100%"" height=""95%"" frameborder=""0"" style=""border:0"" src=""https://www.google.com/maps/embed/v1/place?q={0}&key=YOUR_GOOGLE_MAPS_API_KEY"" allowfullscreen></iframe></body></html>".FormatWith(Uri.EscapeDataString(Address))
			};
		}

		public MapPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
			PageTitle = "Map";
		}

		public override IDisposable Show()
		{
			// The command is rebuilt on every Show, replacing the earlier instance.
			GetDirectionsCommand = _publish.OnExecute<NavigationAction>(_ => {
				try
				{
					// Geocoding is waited on here and its first result is passed to the map app.
					// Errors from either step are caught below.
					Map.OpenAsync(GetLocations(Address).WaitR());
				}
				catch (FeatureNotSupportedException)
				{
                    // Feature not supported on device
                }
				catch (Exception)
				{
                    // Other error has occurred.
                }
                return null;
			});
			
			return base.Show();
		}

		public async Task<Location> GetLocations(string address){
			IEnumerable<Location> locations = await Geocoding.GetLocationsAsync(address).ConfigureAwait(false);
			
			// Returns null when geocoding gives a null sequence or no matches.
			return locations?.FirstOrDefault();
		}
    }
}
