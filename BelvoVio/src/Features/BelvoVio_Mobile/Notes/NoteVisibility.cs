/*
 * Whether a note is a message or an internal note.
 */
namespace BelvoVio.Features.BelvoVio_Mobile.Notes
{
    public enum NoteVisibility
    {
        Message,
        Internal_Note
    }
}
