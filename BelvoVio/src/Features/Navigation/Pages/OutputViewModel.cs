using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Navigation.Pages
{
    /// <summary>
    /// A page model for a page that shows output (lists, details) rather than taking input.
    /// </summary>
    public class OutputViewModel : RxnViewModel
    {
        public OutputViewModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
        }
    }
}
