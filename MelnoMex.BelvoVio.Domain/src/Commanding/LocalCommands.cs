/*
 * Locally handled commands, numbered implicitly from 0 in declaration order.
 */
namespace MelnoMex.BelvoVio.Domain.Commanding 
{
    public enum LocalCommands
    {
        Clear,
        CreatePublisher,
        DeletePublisher,
        ResetPublisher,
        Help
    }
}
