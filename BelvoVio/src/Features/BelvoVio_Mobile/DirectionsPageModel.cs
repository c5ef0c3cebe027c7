/*
 * Builds a map directions link for the address a caller supplies. Configure turns Cfg.Address into
 * MapURL, and the MapURL setter raises a change notice so a bound view can load the new link.
 */
using System;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;


namespace BelvoVio.Features.BelvoVio_Mobile {
    public class DirectionsPageModel : BelvoVio.Features.Navigation.Pages.RxnPageModel, BelvoVio.Features.Navigation.Pages.IViewModelWithCfg<DirectionsPageModel.Cfg>
    {
        private string _MapURL;

        public string MapURL { get => _MapURL; set { if (string.Equals(_MapURL, value, StringComparison.Ordinal)) return; _MapURL = value; OnPropertyChanged(); } }

        public void Configure(Cfg cfg)
        {
            // The origin is always the device's current location. EscapeDataString percent-encodes
            // the address, so "1 Main St" becomes "1%20Main%20St", and a null Address throws here.
            MapURL = $"https://www.google.com/maps/dir/?api=1&origin=My+Location&destination={Uri.EscapeDataString(cfg.Address)}";
        }

        public DirectionsPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Directions";
        }


        public class Cfg : PropertiesBasedCfg
        {
            public string Address { get; set; }

        }
    }
}
