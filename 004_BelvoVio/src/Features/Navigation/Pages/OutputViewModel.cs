using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Navigation.Pages
{
    /// <summary>
    /// A page model whose page tells it before it appears (WillAppear), so it can ready its
    /// output before Show.
    /// </summary>
    public class OutputViewModel : RxnViewModel
    {
        public OutputViewModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
        }

        public virtual void WillAppear()
        {
        }
    }
}
