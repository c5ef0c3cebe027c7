/*
 * Navigation stack contract: Current is the page and model in view, Previous is a stack of earlier
 * pairs, and Push, Pop and PushRoot change them.
 */
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace BelvoVio.Features.Navigation
{
    public interface IAppNav<TBasePage, TBasePageModel>
    {
        AppPageInfo<TBasePage, TBasePageModel> Current { get; }
        Stack<AppPageInfo<TBasePage, TBasePageModel>> Previous { get; }

        void Push(TBasePage nextPage, TBasePageModel nextModel);
        void Pop();
        void PushRoot(TBasePage page, TBasePageModel nextModel);
    }
}
