/*
 * Skeleton page model with a fixed title: Configure turns the loading flag on, ShowLongRunning
 * turns it off before deferring to the base class, and Show subscribes to nothing and returns an
 * empty disposable.
 */
using System;
using System.Reactive.Disposables;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Templates
{
    class TemplatePageModel : OutputViewModel, IViewModelWithCfg<TemplatePageModel.Cfg>
    {
        public class Cfg : PropertiesBasedCfg
        {
        }

        public TemplatePageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Title";
        }

        public void Configure(Cfg cfg)
        {
            // The loading flag stays set from configuration until ShowLongRunning runs.
            IsLoading = true;
        }

        public override IDisposable Show()
        {
            return new CompositeDisposable();
        }

        public override IObservable<IDisposable> ShowLongRunning()
        {
            var liveBag = new CompositeDisposable();

            IsLoading = false;
            return base.ShowLongRunning();
        }
    }
}
