/*
 * Kind of notification: a message or a document.
 */
namespace BelvoVio
{
    public enum NotificationType
    {
        Message,
        Document
    }
}
