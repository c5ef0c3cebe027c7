/*
 * Holds one public string constant of a single character; because it is a const, its value is
 * compiled into each assembly that references it.
 */
namespace MelnoMex.BelvoVio.Client
{
    public class Identifiable
    {
        public const string GetOrCreateParamDelimeter = "⚙";
    }
}
