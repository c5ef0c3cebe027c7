/*
 * Every method only builds and returns a NavigationAction value; none touches a page or the
 * navigation stack. Targets are named by Type, not by instance. Push and Pop carry the Modal flag,
 * while Swap carries ShowNavBar and leaves Modal unset.
 */
using System;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;

namespace BelvoVio.Features.Navigation
{
    /// <summary>
    /// Makes the navigation requests page models publish; NavigationActionProcessor carries them
    /// out.
    /// </summary>
    public class PhoneNavigationService : INavigationService<IRxnPageModel>
    {
        /// <summary>
        /// Pop names no target page model, only the Modal flag.
        /// </summary>
        public NavigationAction Pop(bool modal = false)
        {
            return new NavigationAction { Type = NavigationActionType.Pop, Modal = modal };
        }

        /// <summary>
        /// The flag here is named model but is stored in Modal, as in the Type overload below.
        /// </summary>
        public NavigationAction PopTo<TPreviousPageModel>(bool model = false) where TPreviousPageModel : IRxnPageModel, IViewModel
        {
            return PopTo(typeof(TPreviousPageModel), model);
        }

        /// <summary>
        /// For callers that hold only a Type; it sets PageModel and Modal and no Cfg.
        /// </summary>
        public NavigationAction PopTo(Type pageModel, bool model = false)
        {
            return new NavigationAction { Type = NavigationActionType.PopTo, PageModel = pageModel, Modal = model };
        }

        public NavigationAction Push<TNextPageModel>(bool modal = false) where TNextPageModel : IRxnPageModel, IViewModel
        {
            return new NavigationAction { Type = NavigationActionType.Push, PageModel = typeof(TNextPageModel), Modal = modal };
        }

        /// <summary>
        /// The constraints tie TCfg to the target's IViewModelWithCfg&lt;TCfg&gt;, so the Cfg
        /// carried with the action is one the target page model accepts.
        /// </summary>
        public NavigationAction Push<TNextPageModel, TCfg>(TCfg cfg, bool modal = false) where TNextPageModel : IRxnPageModel, IViewModelWithCfg<TCfg> where TCfg : ICfgFromUrl
        {
            return new NavigationAction { Type = NavigationActionType.Push, PageModel = typeof(TNextPageModel), Cfg = cfg, Modal = modal };
        }

        /// <summary>
        /// Only this Push overload and the matching Swap overload set Page as well as PageModel.
        /// </summary>
        public NavigationAction Push<TNextPage, TNextPageModel, TCfg>(TCfg cfg, bool modal = false) where TNextPage : Page where TNextPageModel : IRxnPageModel, IViewModelWithCfg<TCfg> where TCfg : ICfgFromUrl
        {
            return new NavigationAction { Type = NavigationActionType.Push, Page = typeof(TNextPage), PageModel = typeof(TNextPageModel), Cfg = cfg, Modal = modal };
        }

        public NavigationAction Swap<TNextPageModel, TCfg>(TCfg cfg, bool showNavBar = false) where TNextPageModel : IRxnPageModel, IViewModelWithCfg<TCfg> where TCfg : ICfgFromUrl
        {
            return new NavigationAction { Type = NavigationActionType.Swap, PageModel = typeof(TNextPageModel), Cfg = cfg, ShowNavBar = showNavBar };
        }

        /// <summary>
        /// Unlike the other overloads, this one needs only IRxnPageModel, not IViewModel, and
        /// carries no Cfg.
        /// </summary>
        public NavigationAction Swap<TNextPageModel>(bool showNavBar = false) where TNextPageModel : IRxnPageModel
        {
            return new NavigationAction { Type = NavigationActionType.Swap, PageModel = typeof(TNextPageModel), ShowNavBar = showNavBar };
        }

        public NavigationAction Swap<TNextPage, TNextPageModel, TCfg>(TCfg cfg, bool showNavBar = false) where TNextPage : Page where TNextPageModel : IRxnPageModel, IViewModelWithCfg<TCfg> where TCfg : ICfgFromUrl
        {
            return new NavigationAction { Type = NavigationActionType.Swap, Page = typeof(TNextPage), PageModel = typeof(TNextPageModel), Cfg = cfg, ShowNavBar = showNavBar };
        }
    }
}
