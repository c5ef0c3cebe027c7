/*
 * Callbacks for when the app resumes or moves into the background.
 */
namespace BelvoVio.Features.Composition
{
    public interface IAppToOsBridge
    {
        void OnResume();
        void OnBackground();
    }
}
