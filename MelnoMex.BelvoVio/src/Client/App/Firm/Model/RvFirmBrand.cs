namespace MelnoMex.BelvoVio.Client.App.Firm.Model
{
    /// <summary>
    /// The branding a user sees for their firm. Nothing in this part sets it yet, so
    /// UserInfo.Brand stays null.
    /// </summary>
    public class RvFirmBrand
    {
    }
}
