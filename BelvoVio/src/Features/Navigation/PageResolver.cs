using System;
using System.Linq;
using Autofac;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;

namespace BelvoVio.Features.Navigation
{
    /// <summary>
    /// Makes pages and their page models from the container. A model XxxPageModel is shown on the
    /// page XxxPage beside it; a model with no page of its own uses its base class's page
    /// (SaveOnSelectTimePageModel on SelectTimePage). Callers may name the page instead.
    /// A model is configured with the cfg and created; a page gets the model as its binding
    /// context, and shows the model while it appears (waking it when it appears again) and hides
    /// it when it goes.
    /// </summary>
    public class PageResolver : IResolvePages
    {
        private readonly ILifetimeScope _scope;

        public PageResolver(ILifetimeScope scope)
        {
            _scope = scope;
        }

        public static Type PageTypeFor(Type pageModelType)
        {
            for (var model = pageModelType; model != null; model = model.BaseType)
            {
                if (!model.Name.EndsWith("PageModel")) continue;
                var page = model.Assembly.GetType(model.FullName.Substring(0, model.FullName.Length - "Model".Length));
                if (page != null && typeof(Page).IsAssignableFrom(page)) return page;
            }
            throw new ArgumentException("No page shows " + pageModelType.FullName);
        }

        public TPageModel ResolvePageModel<TPageModel>(object vmcfg = null) where TPageModel : IRxnPageModel
        {
            return (TPageModel)ResolvePageModel(typeof(TPageModel), vmcfg);
        }

        public Page ResolvePageWithModel<TPageModel>() where TPageModel : IRxnPageModel
        {
            return ResolvePageWithModel(typeof(TPageModel));
        }

        public IRxnPageModel ResolvePageModel(Type pageModelType, object vmcfg = null)
        {
            var model = (IRxnPageModel)_scope.Resolve(pageModelType);
            Bootstrap(model, vmcfg);
            return model;
        }

        public Page ResolvePageWithModel(Type pageModelType, object vmcfg = null)
        {
            return ResolvePageWithModel(PageTypeFor(pageModelType), (IRxnPageModel)_scope.Resolve(pageModelType), vmcfg);
        }

        public TPageModel ResolvePageModel<TPageModel, TViewModelCfg>(TViewModelCfg cfg) where TPageModel : IRxnPageModel, IViewModelWithCfg<TViewModelCfg> where TViewModelCfg : ICfgFromUrl
        {
            return (TPageModel)ResolvePageModel(typeof(TPageModel), cfg);
        }

        public Page ResolvePageWithModel<TPageModel, TViewModelCfg>(TViewModelCfg cfg) where TPageModel : IRxnPageModel, IViewModelWithCfg<TViewModelCfg> where TViewModelCfg : ICfgFromUrl
        {
            return ResolvePageWithModel(typeof(TPageModel), cfg);
        }

        public Page ResolvePageWithModel(Type pageType, IRxnPageModel pageModel, object vmcfg = null, bool bootstrapPage = true, bool bootstrapModel = true)
        {
            if (bootstrapModel) Bootstrap(pageModel, vmcfg);

            var page = _scope.TryResolve(pageType, out var registered) ? (Page)registered : (Page)Activator.CreateInstance(pageType);
            if (!bootstrapPage) return page;

            page.BindingContext = pageModel;
            // A LoadOnAppearPage shows and hides its model itself.
            if (page is LoadOnAppearPage) return page;

            // A page appearing again (back on top, or its tab chosen again) wakes its model first.
            var appeared = false;
            page.Appearing += (sender, args) =>
            {
                if (appeared) pageModel.Wake();
                appeared = true;
                var model = pageModel as RxnViewModel;
                if (model == null) { pageModel.Show(); return; }
                model.WillAppear();
                model.Appear();
            };
            // A page only covered (by a page pushed on top, or another tab) keeps its model showing,
            // so it still hears what the pages above it report; a page taken off the screen (popped,
            // or its whole stack replaced) hides it.
            page.Disappearing += (sender, args) => Device.BeginInvokeOnMainThread(() =>
            {
                if (!OnScreen(page)) pageModel.Hide();
            });
            return page;
        }

        private static bool OnScreen(Element page)
        {
            for (var e = page; e != null; e = e.Parent)
                if (e is Application) return true;
            return false;
        }

        public TPage ResolvePageWithModel<TPage>(IRxnPageModel pageModel, object vmCfg, bool shouldBootstrapPage = true, bool shouldBootstrapModel = true) where TPage : Page
        {
            return (TPage)ResolvePageWithModel(typeof(TPage), pageModel, vmCfg, shouldBootstrapPage, shouldBootstrapModel);
        }

        /// <summary>
        /// Configures the model with the cfg (when it takes one of that type), then creates it.
        /// </summary>
        private static void Bootstrap(IRxnPageModel model, object cfg)
        {
            var configure = cfg == null ? null : model.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IViewModelWithCfg<>) && i.GetGenericArguments()[0].IsInstanceOfType(cfg));
            configure?.GetMethod("Configure").Invoke(model, new[] { cfg });
            model.Create();
        }
    }
}
