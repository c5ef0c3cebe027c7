using MelnoMex.BelvoVio.Client.Commands;

namespace MelnoMex.BelvoVio.Client.App.Matter.Commands
{
    /// <summary>
    /// Adds a matter to, or takes it off, the user's favourites.
    /// </summary>
    public class FavouriteMatterCmd : UserCmd<bool>
    {
        public string FileNumber { get; private set; }

        public bool ShouldFavourite { get; set; }

        public FavouriteMatterCmd() : base(null, null) { }

        public FavouriteMatterCmd(string tenant, string fileNumber, string userName, bool shouldFavourite) : base(tenant, userName)
        {
            FileNumber = fileNumber;
            ShouldFavourite = shouldFavourite;
        }
    }
}
