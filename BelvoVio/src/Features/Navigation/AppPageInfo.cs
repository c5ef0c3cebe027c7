namespace BelvoVio.Features.Navigation
{
    /// <summary>
    /// A page on the navigation stack together with its page model.
    /// </summary>
    public class AppPageInfo<TBasePage, TBasePageModel>
    {
        public TBasePage Page { get; set; }
        public TBasePageModel PageModel { get; set; }

        public AppPageInfo(TBasePage page, TBasePageModel pageModel)
        {
            Page = page;
            PageModel = pageModel;
        }
    }
}
