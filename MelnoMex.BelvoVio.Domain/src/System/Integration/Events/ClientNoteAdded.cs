/*
 * Success and failure event pairs for adding client notes, file notes and timesheet entries. The
 * success events add no data of their own, while each failure event carries an ErrorId and an
 * Error string.
 */
namespace MelnoMex.BelvoVio.Domain.System.Integration.Events
{
    public class ClientNoteAdded : BelvoVioEvent, IBelvoVioSuccessEvent
    {
    }
    /// <summary>
    /// Failure events share the same two string fields, so handlers can read errors from every
    /// failure type in the same way.
    /// </summary>
    public class ClientNoteAddFailed : BelvoVioEvent, IBelvoVioFailedEvent
    {

        public string ErrorId
        {
            get;
            set;
        }
        public string Error
        {
            get;
            set;
        }
    }

    public class FileNoteAdded : BelvoVioEvent, IBelvoVioSuccessEvent
    {
    }
    public class FileNoteAddFailed : BelvoVioEvent, IBelvoVioFailedEvent
    {
        public string ErrorId
        {
            get;
            set;
        }
        public string Error
        {
            get;
            set;
        }
    }

    public class TimesheetEntryAdded : BelvoVioEvent, IBelvoVioSuccessEvent
    {
    }
    public class TimesheetEntryAddFailed : BelvoVioEvent, IBelvoVioFailedEvent
    {
        public string ErrorId
        {
            get;
            set;
        }
        public string Error
        {
            get;
            set;
        }
    }

}
