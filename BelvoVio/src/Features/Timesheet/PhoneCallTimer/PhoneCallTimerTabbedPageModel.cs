/*
 * Hosts the phone call flow as two tabs, the keypad timer page and the contact picker. Configure
 * stores the number and matter. Show places them in a new timer page config and resolves both tab
 * pages, so Configure must run before Show for the values to reach the timer. When a contact is
 * chosen, this model switches back to the timer tab, while the timer page reacts to the same event
 * by dialling.
 */
using System;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Interfaces.Client.Events;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.PhoneCallTimer
{
    public class PhoneCallTimerTabbedPageModel : RxnViewModel, IViewModelWithCfg<PhoneCallTimerTabbedPageModel.Cfg>
    {
        public class Cfg : PropertiesBasedCfg
        {
            public string PhoneNumber { get; set; }

            public MatterSummary Matter { get; set; }
        }

        public PhoneCallTimerTabbedPageModel(AppController app, INavigationService<IRxnPageModel> nav, IResolvePages resolver)
            : base(app, nav)
        {
            PageTitle = "Phone Call";
            _resolver = resolver;
        }

        #region fields
        /// <summary>
        /// Builds each tab page together with its model in Show.
        /// </summary>
        readonly IResolvePages _resolver;
        #endregion

        #region Properties
        /// <summary>
        /// Order matters: index 0 must be the timer page, because contact selection jumps to
        /// Tabs[0].
        /// </summary>
        private Page[] tabs;

        public Page[] Tabs
        {
            get => tabs;
            private set
            {
                if (Equals(Tabs, value))
                {
                    return;
                }

                tabs = value;
                OnPropertyChanged();
            }
        }

        private Page currentPage;

        public Page CurrentPage
        {
            get => currentPage;
            set
            {
                if (Equals(currentPage, value))
                {
                    return;
                }

                currentPage = value;
                OnPropertyChanged();
            }
        }

        private string phoneNumber;

        public string PhoneNumber
        {
            get => phoneNumber;
            set
            {
                if (string.Equals(phoneNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                phoneNumber = value;
                OnPropertyChanged();
            }
        }

        private MatterSummary matter;

        public MatterSummary Matter
        {
            get => matter;
            set
            {
                if (Equals(matter, value))
                {
                    return;
                }
                matter = value;
                OnPropertyChanged();
            }
        }

        #endregion

        public void Configure(Cfg cfg)
        {
            Matter = cfg.Matter;
            PhoneNumber = cfg.PhoneNumber;
        }

        public override IDisposable Show()
        {
            // Each Show call creates fresh tab pages and models, so state held by earlier tabs is
            // not carried over.
            var phoneCfg = new PhoneCallTimerPageModel.Cfg { Matter = Matter, PhoneNumber = PhoneNumber };
            Tabs = new[]
            {
                _resolver.ResolvePageWithModel(typeof(PhoneCallTimerPageModel), phoneCfg),
                _resolver.ResolvePageWithModel<SelectContactPageModel>()
            };


            // The returned subscription is the only thing to dispose, and disposing it stops the
            // switch to the timer tab on selection.
            return this.OnReactionTo<SelectContactPageModel.ContactSelected>()
                .UpdateUIWith(_ =>
                {
                    CurrentPage = Tabs[0];
                })
                .Until(OnError);
        }

        #region Event Handlers
        private void PhoneCallTimerTabbedPageModel_OnContactSelected(SelectContactPageModel.ContactSelected a)
        {
            CurrentPage = Tabs[0];
        }
        #endregion
    }
}
