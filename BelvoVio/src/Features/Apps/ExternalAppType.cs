/*
 * The kinds of external app a MenuButton can open through its App property.
 */
namespace BelvoVio.Features.Apps
{
    public enum ExternalAppType
    {
        Web,
        Email,
        Zoom,
        OneNote,
        Skype,
        EverNote
    }
}
