/*
 * Supplies the app's login, main and splash pages from generic type parameters, so one class can
 * serve different page sets. Login and main pages come from the injected page resolver. The splash
 * page is built directly through its parameterless constructor. Settings menus are empty by
 * default.
 */
using BelvoVio.Features.Menu;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using static BelvoVio.Features.Settings.SettingsPageModel;
using Xamarin.Forms;

namespace BelvoVio.Features.Composition
{
    public class DynamicAppPages<TSplash, TLoginModel, TMainPageModel, TMainPage> :
        IAppPages,
        IAppSettings
        where TSplash : Page, new()
        where TLoginModel: IRxnPageModel
        where TMainPageModel : IRxnPageModel
    {
        readonly IResolvePages _resolver;
        readonly object _mainPageCfg;

        public bool MainPageHasNav { get; set; }

        public DynamicAppPages(IResolvePages resolver, object mainPageCfg = null)
        {
            _resolver = resolver;
            _mainPageCfg = mainPageCfg;
        }

        public Page LoginPage()
        {
            return _resolver.ResolvePageWithModel<TLoginModel>();
        }

        public Page MainPage()
        {
            // The optional configuration given at construction goes to the main page model, and
            // that model is then bound to a new TMainPage.
            var viewModel = _resolver.ResolvePageModel(typeof(TMainPageModel), _mainPageCfg);
            return _resolver.ResolvePageWithModel(typeof(TMainPage), viewModel);
        }

        public Page SplashPage()
        {
            return new TSplash();
        }

        /// <summary>
        /// Virtual so subclasses can add settings entries for a Cfg; the base returns an empty
        /// array, not null.
        /// </summary>
        public virtual IMenuInfo[] SettingsForCfg(Cfg cfg)
        {
            return new IMenuInfo[] { };
        }
    }
}
