/*
 * Creates page models and pages from page model types, optionally passing a configuration. Generic
 * overloads fix the type at compile time, while those taking a Type and an object vmcfg work at
 * run time. The typed-config overloads require the model to implement IViewModelWithCfg of that
 * config, so only a matching configuration type compiles. Every model type must implement
 * IRxnPageModel.
 */
using BelvoVio.Features.Navigation.Pages;
using System;
using Xamarin.Forms;

namespace BelvoVio.Features.Navigation
{
    public interface IResolvePages
    {
        TPageModel ResolvePageModel<TPageModel>(object vmcfg = null) where TPageModel : IRxnPageModel;

        Page ResolvePageWithModel<TPageModel>() where TPageModel : IRxnPageModel;
        
        IRxnPageModel ResolvePageModel(Type pageModelType, object vmcfg = null);

        Page ResolvePageWithModel(Type pageModelType, object vmcfg = null);

        TPageModel ResolvePageModel<TPageModel, TViewModelCfg>(TViewModelCfg cfg)
            where TPageModel : IRxnPageModel, IViewModelWithCfg<TViewModelCfg>
            where TViewModelCfg : ICfgFromUrl;

        Page ResolvePageWithModel<TPageModel, TViewModelCfg>(TViewModelCfg cfg)
            where TPageModel : IRxnPageModel, IViewModelWithCfg<TViewModelCfg>
            where TViewModelCfg : ICfgFromUrl;

        /// <summary>
        /// Both bootstrap flags default to true.
        /// </summary>
        Page ResolvePageWithModel(Type pageType, IRxnPageModel pageModel, object vmcfg = null, bool bootstrapPage = true, bool bootstrapModel = true);

        /// <summary>
        /// Generic form of the overload above that takes an existing page model and returns the
        /// page typed as TPage, with the same defaults.
        /// </summary>
        TPage ResolvePageWithModel<TPage>(IRxnPageModel pageModel, object vmCfg = null, bool shouldBootstrapPage = true, bool shouldBootstrapModel = true) 
            where TPage : Page;
    }
}
