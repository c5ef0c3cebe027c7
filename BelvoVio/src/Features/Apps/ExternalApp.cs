namespace BelvoVio.Features.Apps
{
    /// <summary>
    /// An app on the phone that can be launched, with the URL that opens it on each platform.
    /// </summary>
    public class ExternalApp
    {
        public ExternalAppType App { get; set; }
        public string AndroidUrl { get; set; }
        public string IosUrl { get; set; }
    }
}
