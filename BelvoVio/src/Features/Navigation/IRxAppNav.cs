/*
 * Extends IAppNav with CurrentView, an observable stream of page and model pairs.
 */
using System;
using System.Reactive.Subjects;

namespace BelvoVio.Features.Navigation
{
    public interface IRxAppNav<TBasePage,TBasePageModel> : IAppNav<TBasePage,TBasePageModel>
    {
     
        IObservable<AppPageInfo<TBasePage,TBasePageModel>> CurrentView { get; }

    }
}
