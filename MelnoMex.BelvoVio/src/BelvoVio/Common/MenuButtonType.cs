/*
 * Kinds of menu button, sixteen in all; MenuButton's ActivityInfo constructor picks only DateRange
 * or Timeslip from these.
 */
namespace BelvoVio.Common
{
    public enum MenuButtonType
    {
        Matters,
        Staff,
        Parties,
        Phone,
        Drafts,
        Timer,
        Timeslip,
        DateRange,
        External_App,
        Timer_List,
        File_Note,
        Client_Note,
        Watch_Timeslips,
        New_Lead,
        NewButton,
        Dictation
    }
}
