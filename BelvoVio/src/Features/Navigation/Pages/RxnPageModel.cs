using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Navigation.Pages
{
    /// <summary>
    /// A page model with the same lifecycle as RxnViewModel, for pages that only present state.
    /// </summary>
    public class RxnPageModel : RxnViewModel
    {
        public RxnPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
        }
    }
}
