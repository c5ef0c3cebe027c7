/*
 * Lists the firm's general material documents and opens the one the user picks. Show turns firm
 * data into cell models, binds OpenMaterialCommand to OnDocumentExecuted, and listens on the firm
 * stream for document replies. When a document is picked, an analytics event is sent. A non-empty
 * Url opens in the browser; otherwise the document is requested by file name, its name is stored
 * in CurrDocName and a loading message is published. OnStreamBytesSuccess then clears the loading
 * state and passes the reply's URL and the stored name to AppOpener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Controls;
using BelvoVio.Features.BelvoVio_Mobile;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using BelvoVio.GraphQL.Client.Models.Firm;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Apps;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using BelvoVio.GraphQL.Client.Query;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Query.Generic;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.Connect
{
    /// <summary>
    /// The MatterDetailsCfg passed to Configure is not read; configuring only turns on the loading
    /// state.
    /// </summary>
    public class GeneralMaterialPageModel : OutputViewModel,
        IViewModelWithCfg<MatterDetailsCfg>
    {
        List<MaterialDocumentCellModel> _documents;
        public List<MaterialDocumentCellModel> GeneralMaterials
        {
            get => _documents;
            set
            {
                // Reads through the property getter, which returns the same field the setter
                // assigns.
                if (Equals(GeneralMaterials, value))
                {
                    return;
                }
                _documents = value;
                OnPropertyChanged(nameof(GeneralMaterials));
            }
        }

        ICommand openMaterialCommand;
        public ICommand OpenMaterialCommand
        {
            get => openMaterialCommand;
            set
            {
                if (Equals(openMaterialCommand, value))
                {
                    return;
                }
                openMaterialCommand = value;
                OnPropertyChanged(nameof(OpenMaterialCommand));
            }
        }

        IOpenApps _appOpener;
        public IOpenApps AppOpener
        {
            get => _appOpener;
            set
            {
                if (Equals(_appOpener, value))
                {
                    return;
                }
                _appOpener = value;
                OnPropertyChanged(nameof(AppOpener));
            }
        }

        /// <summary>
        /// Name of the most recently requested document, read when its reply arrives; a second
        /// request made before the first reply replaces it.
        /// </summary>
        string _currDocName;
        public string CurrDocName
        {
            get { return _currDocName; }
            set
            {
                if (string.Equals(_currDocName, value))
                {
                    return;
                }
                _currDocName = value;
                OnPropertyChanged(nameof(CurrDocName));
            }
        }

        public GeneralMaterialPageModel(AppController app, INavigationService<IRxnPageModel> nav, IOpenApps appOpener)
            : base(app, nav)
        {
            PageTitle = "Info";
            AppOpener = appOpener;
        }

        public void Configure(MatterDetailsCfg cfg)
        {
            IsLoading = true;
        }

        public override IDisposable Show()
        {
            var disposables = new CompositeDisposable();
            _app.Firm.GetFirmSubscription(disposables)
                .UpdateUIWith(m =>
                {
                    if (m != null)
                    {
                        // Keeps only materials for which Url.IsNullOrWhitespace() is true and
                        // wraps each one in a cell model.
                        GeneralMaterials = m.GeneralMaterials.GeneralMaterial
                            .Where(s => s.Url.IsNullOrWhitespace())
                            .Select(s => new MaterialDocumentCellModel(s))
                            .ToList();
                    }
                })
                .Until(OnError)
                .DisposedBy(disposables);

            OpenMaterialCommand = _publish
                .OnExecute(OnDocumentExecuted);

            //When receiving our document url
            _app.Firm.FirmSubscription
                .Where((arg) => arg is MaterialDocumentFirmQuery)
                .UpdateUIWith(OnStreamBytesSuccess)
                .Until(OnError)
                .DisposedBy(disposables);

            return disposables;
        }

        NavigationAction OnDocumentExecuted(object document)
        {
            // Tags the event with the user's tenant id and a fixed source name.
            var eventProperties = new Dictionary<string, string> {
                { "Tenant", _app.User.TenantId },
                { "Source", "MatterSummary" },
            };
            Analytics.TrackEvent("Open Document", eventProperties);

            // A null parameter pushes DocumentPageModel instead of opening a specific document.
            if (document != null)
            {
                //Open this specific document
                GeneralMaterial m = (document as MaterialDocumentCellModel)?.Document;
                if (m != null && !m.Url.IsNullOrWhitespace())
                {
                    // The Task from OpenAsync is discarded, so the command returns without waiting
                    // for the browser.
                    _ = Browser.OpenAsync(new Uri(m.Url));
                }
                else
                {
                    // Starts the request; the URL comes back later on FirmSubscription and is
                    // handled by OnStreamBytesSuccess.
                    _app.Firm.GetMaterialDocument(m.FileName);
                    CurrDocName = m.FileName;
                    _publish(new ToggleIsLoading("Retrieving Document"));
                }

                // Returning null means no page is pushed for this command.
                return null;
            }

            return _nav.Push<DocumentPageModel>(false);
        }

        void OnStreamBytesSuccess(IGraphObject s)
        {
            var inbound = s as MaterialDocumentFirmQuery;
            // Loading is turned off before the URL is read, so the indicator clears even if
            // opening the document then fails.
            _publish(new ToggleOffLoading());
            string url = inbound?.Firm.MaterialDocument.Url;

            try
            {
                // new Uri throws on a null or malformed URL, and that exception becomes a
                // UserError; the empty Subscribe starts the open call.
                AppOpener.Open(new Uri(url), CurrDocName).Subscribe(_ => { });
            }
            catch (Exception)
            {
                _publish(new UserError("Unable to open this document", null));
            }
        }
    }
}
