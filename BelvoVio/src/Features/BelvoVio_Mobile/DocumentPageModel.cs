/*
 * Page model that is configured with a matter document and then asks the platform launcher to open
 * a link. Configure records the document's full name, built from its name and type, then passes
 * URL to Xamarin.Essentials Launcher. URL must hold an absolute address before Configure runs,
 * because nothing in this class sets it.
 */
using System;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Read;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using Xamarin.Essentials;

namespace BelvoVio.Features.BelvoVio_Mobile {
    public class DocumentPageModel : BelvoVio.Features.Navigation.Pages.OutputViewModel, BelvoVio.Features.Navigation.Pages.IViewModelWithCfg<DocumentPageModel.Cfg>
    {

        private string _DocumentFullName;
        /// <summary>
        /// Private wrapper that still raises a change notice, and only when the text actually
        /// changes under ordinal comparison.
        /// </summary>
        private string _documentFullName
        {
            get => _DocumentFullName;
            set
            {
                if (string.Equals(_DocumentFullName, value, StringComparison.Ordinal)) return;

                _DocumentFullName = value;

                OnPropertyChanged();
            }
        }

        private string _URL;
        public string URL { get => _URL; set { if (string.Equals(_URL, value, StringComparison.Ordinal)) return; _URL = value; OnPropertyChanged(); } }
        public DocumentPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
        }

        public void Configure(Cfg cfg)
        {
            // A document named "Brief" with type "pdf" gives "Brief.pdf".
            _documentFullName = $"{cfg.Document.Name}.{ cfg.Document.Type }";
          
              // new Uri throws on a null or relative string before the launcher is reached. The
              // task that OpenAsync returns is not awaited, so Configure returns before the launch
              // completes.
              Launcher.OpenAsync(new Uri((this.URL)));

        }

        public class Cfg : PropertiesBasedCfg
        {
            public RvDocument Document { get; set; }
        }

    }
}
