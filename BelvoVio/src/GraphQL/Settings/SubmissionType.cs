/*
 * Whether an entry is submitted automatically or kept as a draft.
 */
namespace BelvoVio.GraphQL.Settings
{
    public enum SubmissionType
    {
        Automatic,
        Draft
    }
}
