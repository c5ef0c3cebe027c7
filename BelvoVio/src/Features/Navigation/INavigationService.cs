/*
 * Navigation contract keyed by page model type, where every call returns a NavigationAction. Push
 * and Pop take a modal flag, while Swap takes a showNavBar flag instead; all flags default to
 * false. Overloads with a TCfg pass an ICfgFromUrl configuration to a model that implements
 * IViewModelWithCfg of that same type, and the three-type forms also name the Page type to build.
 */
using Xamarin.Forms;
using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Features.Navigation
{
    public interface INavigationService<in TBasePageModel>
    {
        NavigationAction Pop(bool modal = false);

        NavigationAction PopTo<TPreviousPageModel>(bool model = false)
            where TPreviousPageModel : TBasePageModel,IViewModel;
        
        /// <summary>
        /// Non-generic form that takes the page model Type at run time rather than as a type
        /// argument.
        /// </summary>
        NavigationAction PopTo(System.Type pageModel, bool model = false);

        NavigationAction Push<TNextPageModel>(bool modal = false)
            where TNextPageModel : TBasePageModel, IViewModel;

        NavigationAction Push<TNextPageModel, TCfg>(TCfg cfg, bool modal = false)
            where TNextPageModel : TBasePageModel, IViewModelWithCfg<TCfg>
            where TCfg : ICfgFromUrl;

        NavigationAction Push<TNextPage, TNextPageModel, TCfg>(TCfg cfg, bool modal = false)
            where TNextPage : Page
            where TNextPageModel : TBasePageModel, IViewModelWithCfg<TCfg>
            where TCfg : ICfgFromUrl;

        NavigationAction Swap<TNextPageModel, TCfg>(TCfg cfg, bool showNavBar = false)
            where TNextPageModel : TBasePageModel, IViewModelWithCfg<TCfg>
            where TCfg : ICfgFromUrl;
        
        /// <summary>
        /// The only overload whose model need not implement IViewModel; it needs just
        /// TBasePageModel.
        /// </summary>
        NavigationAction Swap<TNextPageModel>( bool showNavBar= false)
            where TNextPageModel : TBasePageModel;

        NavigationAction Swap<TNextPage, TNextPageModel, TCfg>(TCfg cfg, bool showNavBar = false)
            where TNextPage : Page
            where TNextPageModel : TBasePageModel, IViewModelWithCfg<TCfg>
            where TCfg : ICfgFromUrl;

    }
}
