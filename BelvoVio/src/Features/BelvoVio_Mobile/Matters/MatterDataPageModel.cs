/*
 * Backs the matter data tab. Configure hands it the matter id, and each time the page appears it
 * subscribes to that matter's updates and exposes the matter and its topics as bindable
 * properties. Configure must run before WillAppear, because the subscription starts only for a
 * non-zero MatterId. The subscription lasts until OnHide fires or an error ends it, and Wake
 * clears the matter and topics so a reused instance shows nothing stale.
 */
using System;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;

using System.Linq;
using Autofac;
using System.Collections.Generic;
using Newtonsoft.Json;
using BelvoVio.Controls;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
	public class MatterDataPageModel : OutputViewModel, IViewModelWithCfg<MatterDetailsCfg>
	{
        /// <summary>
        /// Takes only the id from the summary, so MatterSummary must be set. OpenSummary is reset
        /// to false here, and after this only OnMatter can turn it on.
        /// </summary>
        public void Configure(MatterDetailsCfg cfg)
        {
            MatterId = cfg.MatterSummary.Id;
            OpenSummary = false;
            PageTitle = "Details";
        }

        public MatterDataPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
		}

        private int _matterId;
        public int MatterId { 
            get => _matterId;
            set
            {
                if (_matterId == value)
                    return;

                _matterId = value;
                OnPropertyChanged();
            }
        }

        private Matter _Matter;
        public Matter Matter { 
            get => _Matter; 
            set
            {
                if (Equals(_Matter, value))
                    return;

                _Matter = value;
                OnPropertyChanged();
            }
        }

        private List<MatterTopic> _Topics;
        public List<MatterTopic> Topics
        {
            get => _Topics;
            set
            {
                if (Equals(Topics, value))
                    return;

                _Topics = value;
                OnPropertyChanged();
            }
        }

        private bool _OpenSummary;
        public bool OpenSummary
        {
            get => _OpenSummary;
            set
            {
                if (_OpenSummary == value)
                    return;

                _OpenSummary = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Clears the loaded matter and topics before the base wake, so the page stays empty until
        /// the next subscription delivers data.
        /// </summary>
        public override void Wake()
        {
            Matter = null;
            Topics = null;
            Topics = Matter?.Topics.Topics.OrderBy(t => t.SortOrder).ToList();
            
            base.Wake();
        }

        public void SwapToTab()
		{
            // Publishes a navigation event naming this page model, then records an analytics event
            // tagged with the user's tenant id.
            _publish(new NavigationEvent { ToPage = nameof(MatterDataPageModel) });
            Analytics.TrackEvent("View Matter Data", new Dictionary<string, string>
            {
                { "Tenant", _app.User.TenantId }
            });
        }

        public override void WillAppear()
        {
            IsLoading = true;

            // With a MatterId of 0 no subscription starts, and IsLoading stays true.
            if (MatterId != 0)
            {
                _app.Matter.GetFilenumberSubscription(this.MatterId, OnHide)
                    .UpdateUIWith(m => OnMatter(m))
                    .Until(OnError)
                    .DisposedBy(OnHide);
            }
        }

        private void OnMatter(Matter m)
        {
            // A null emission is ignored and leaves IsLoading unchanged.
            if (m == null)
                return;

            Matter = m;
            Topics = Matter?.Topics?.Topics?.ToList();
            
            // An empty list gives a Count of 0 and opens the summary. A null list makes the
            // comparison false, so only the app version check can open it then. Nothing here sets
            // OpenSummary back to false.
            if (Topics?.Count == 0 || !AppConst.AppVersion.IsConnect())
                OpenSummary = true;
            IsLoading = false;
        }
    }

    public class MatterDetailsCfg : PropertiesBasedCfg
    {
        public string FileNumber { get; set; }

        public MatterSummary MatterSummary { get; set; }

        public PartyTypes PartyDisplay { get; set; }

        /// <summary>
        /// Shows both party types unless a caller sets something else.
        /// </summary>
        public MatterDetailsCfg()
        {
            PartyDisplay = PartyTypes.Both;
        }
    }
}
