/*
 * Lists the firm's general materials that have a link and opens a chosen one in the system
 * browser. Show subscribes to the firm stream and sets OpenMaterialCommand. Each non-null firm
 * value replaces GeneralMaterials with a fresh list of cells. The subscription is registered with
 * one CompositeDisposable, which Show returns to its caller. Configure only marks the page as
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Firm;
using BelvoVio.Services;
using Xamarin.Essentials;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.Connect
{
    public class GeneralMaterialLinkPageModel : OutputViewModel, IViewModelWithCfg<MatterDetailsCfg>
    {
        private List<MaterialDocumentCellModel> _generalMaterials;
        public List<MaterialDocumentCellModel> GeneralMaterials
        {
            get
            {
                return _generalMaterials;
            }

            set
            {
                // List equality here is by reference, so assigning the same instance raises no
                // notification. Show always builds a new list, so every firm update notifies.
                if (Equals(GeneralMaterials, value))
                {
                    return;
                }

                _generalMaterials = value;
                OnPropertyChanged(nameof(GeneralMaterials));
            }
        }

        private ICommand _openMaterialCommand;
        public ICommand OpenMaterialCommand
        {
            get
            {
                return _openMaterialCommand;
            }

            set
            {
                if (Equals(_openMaterialCommand, value))
                {
                    return;
                }

                _openMaterialCommand = value;
                OnPropertyChanged(nameof(OpenMaterialCommand));
            }
        }

        public GeneralMaterialLinkPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Links";
        }

        public void Configure(MatterDetailsCfg cfg) 
        {
            // The cfg argument is not read; configuring only sets the loading flag.
            IsLoading = true;
        }

        #region Subscribe
        public override IDisposable Show()
        {
            var disposable = new CompositeDisposable();

            _app.Firm.GetFirmSubscription(disposable)
                .UpdateUIWith<Firm>(m =>
                {
                    if (m != null)
                    {
                        // Entries with a null, empty or whitespace Url are dropped. For example,
                        // three materials where one Url is whitespace yield two cells.
                        GeneralMaterials = m.GeneralMaterials.GeneralMaterial.Where(s => !s.Url.IsNullOrWhitespace()).Select(s => new MaterialDocumentCellModel(s)).ToList();
                    }
                },null)
                .Until(OnError)
                .DisposedBy(disposable);

            OpenMaterialCommand = _publish.OnExecute(document => {
                // The event is tracked before any checks, so every execution is counted, including
                // a null argument.
                Analytics.TrackEvent("Open Document", new Dictionary<string, string> { { "Tenant", _app.User.TenantId }, { "Source", "MatterSummary" } });

                // A null argument navigates to DocumentPageModel instead of opening a link.
                if (document == null)
                {
                    return _nav.Push<DocumentPageModel>(false);
                }
                 // An argument that is not a MaterialDocumentCellModel gives a null doc, so
                 // nothing opens.
                 var doc = (document as MaterialDocumentCellModel)?.Document;
                if (doc != null && !doc.Url.IsNullOrWhitespace())
                {
                    Browser.OpenAsync(new Uri(doc.Url));
                }

                return null;
            });

            return disposable;
        }
        #endregion
    }
}
