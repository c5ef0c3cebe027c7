/*
 * Shows the firm's contact details, a map of its address and its logo. Show subscribes to the firm
 * stream and, on each non-null model, sets FirmContact and builds HTML that embeds a Google Maps
 * place iframe for the address. It also wires AddressCommand to push a map page, and subscribes to
 * the logo URL. Each subscription is added to one CompositeDisposable, which Show returns, so
 * disposing that object ends all of them. Each property setter raises PropertyChanged only when
 * the new value differs from the stored one.
 */
using System;
using Autofac;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.BelvoVio_Mobile;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Firm;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;

namespace BelvoVio.Features.Connect
{
    /// <summary>
    /// View model for the firm contact page; its data arrives only through the subscriptions
    /// started in Show.
    /// </summary>
    public class FirmContactPageModel : OutputViewModel
    {
        FirmContact _firmContact;

        public FirmContact FirmContact
        {
            get => _firmContact;
            set
            {
                // The equality guard skips PropertyChanged when the same value is set again, so
                // bound views are not refreshed for nothing.
                if (Equals(_firmContact, value))
                {
                    return;
                }

                _firmContact = value;
                OnPropertyChanged(nameof(FirmContact));
            }
        }

        /// <summary>
        /// Inline HTML source for a web view, rebuilt from the address each time firm data arrives.
        /// </summary>
        HtmlWebViewSource _mapURL;

        public HtmlWebViewSource MapURL
        {
            get => _mapURL;
            set
            {
                if (Equals(_mapURL, value))
                {
                    return;
                }

                _mapURL = value;
                OnPropertyChanged(nameof(MapURL));
            }
        }

        private string _logoUrl;

        public string LogoUrl
        {
            get { return _logoUrl; }
            set
            {
                // Compares by string value, so setting an equal string raises no change
                // notification.
                if (string.Equals(_logoUrl, value))
                {
                    return;
                }
                _logoUrl = value;
                OnPropertyChanged(nameof(LogoUrl));
            }
        }

        /// <summary>
        /// Of these commands, Show assigns only AddressCommand; the rest keep whatever value is set
        /// through their properties.
        /// </summary>
        ICommand _openMaterialCommand;
        ICommand _phoneCommand;
        ICommand _addressCommand;
        ICommand _emailCommand;
        ICommand _websiteCommand;

        public ICommand OpenMaterialCommand
        {
            get => _openMaterialCommand;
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

        public ICommand PhoneCommand
        {
            get => _phoneCommand;
            set
            {
                if (Equals(_phoneCommand, value))
                {
                    return;
                }

                _phoneCommand = value;
                OnPropertyChanged(nameof(PhoneCommand));
            }
        }

        public ICommand AddressCommand
        {
            get => _addressCommand;
            set
            {
                if (Equals(_addressCommand, value))
                {
                    return;
                }

                _addressCommand = value;
                OnPropertyChanged(nameof(AddressCommand));
            }
        }

        public ICommand EmailCommand
        {
            get => _emailCommand;
            set
            {
                if (Equals(_emailCommand, value))
                {
                    return;
                }

                _emailCommand = value;
                OnPropertyChanged(nameof(EmailCommand));
            }
        }

        public ICommand WebsiteCommand
        {
            get => _websiteCommand;
            set
            {
                if (Equals(_websiteCommand, value))
                {
                    return;
                }

                _websiteCommand = value;
                OnPropertyChanged(nameof(WebsiteCommand));
            }
        }

        public FirmContactPageModel(AppController app, INavigationService<IRxnPageModel> nav)
            : base(app, nav)
        {
            PageTitle = "Firm Contact";
        }

        public override IDisposable Show()
        {
            // Collects every subscription made below; the caller ends all of them by disposing the
            // returned object.
            var disposables = new CompositeDisposable();
            _app.Firm.GetFirmSubscription(disposables)
                .UpdateUIWith(m =>
                {
                    // A null firm model is ignored, so the contact and map keep their previous
                    // values.
                    if (m == null)
                    {
                        return;
                    }

                    FirmContact = m.FirmContact;
                    // Only spaces in the address are replaced before it goes into the query, so "1
                    // Main St" becomes q=1+Main+St; other characters are inserted unchanged.
                    MapURL = new HtmlWebViewSource()
                    {
                        Html = string.Format(
                            "<html><body><iframe width=\"100%\" height=\"100%\" frameborder=\"0\" style=\"border:0\" src=\"https://www.google.com/maps/embed/v1/place?q={0}&key=YOUR_GOOGLE_MAPS_API_KEY\" allowfullscreen></iframe></body></html>",
                            FirmContact.Address.Replace(' ', '+'))
                    };
                })
                .Until(OnError)
                .DisposedBy(disposables);

            // The command parameter is cast with as, so a non-string parameter gives a Cfg whose
            // Address is null.
            AddressCommand = _publish
                .OnExecute(((object address) =>
                {
                    var addressString = address as string;
                    return _nav.Push<MapPageModel, MapPageModel.Cfg>(new MapPageModel.Cfg { Address = addressString });
                }));

            // Each logo URL from the stream replaces LogoUrl on the UI side.
            _app.Firm.GetLogoSubscription(disposables).UpdateUIWith(s => { LogoUrl = s; })
                .Until(OnError)
                .DisposedBy(disposables);

            // Disposing this value stops the firm and logo subscriptions.
            return disposables;
        }
    }
}
