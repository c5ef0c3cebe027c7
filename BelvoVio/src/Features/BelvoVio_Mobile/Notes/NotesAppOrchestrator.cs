using System;
using System.Reactive.Disposables;
using BelvoVio.Features.Composition;

namespace BelvoVio.Features.BelvoVio_Mobile.Notes
{
    public partial class NotesAppOrchestrator
    {
        /// <summary>
        /// Sends the note for the matter whose key it carries, in the signed-in user's name; the
        /// result arrives on the matter subscription, so there is nothing to dispose.
        /// </summary>
        IDisposable CreateMatterNote(CreateFileNotePageModel.CreateNote note)
        {
            _app.Matter.AddMatterNote(_app.User.FriendlyName, note.Subject, note.Body, note.ForInternalUse, note.Key, Guid.NewGuid(), AppConst.AppVersion.IsConnect());
            return Disposable.Empty;
        }
    }
}
