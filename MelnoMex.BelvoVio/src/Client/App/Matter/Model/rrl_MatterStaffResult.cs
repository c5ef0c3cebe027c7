/*
 * A staff row for a matter. RvMatter.ApplyResult hands the whole list of these rows to the staff
 * relationship under key -1, which is created with category Staff on first use.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class rrl_MatterStaffResult
    {
        public int NameID { get; set; }
        public string MatterRole { get; set; }
        public string Name { get; set; }
        public string EmailAdress { get; set; }
        public string MatterReference { get; set; }
        public int Sequence { get; set; }
        public string PhoneDescription1 { get; set; }
        public string PhoneNumber1 { get; set; }
        public string PhoneDescription2 { get; set; }
        public string PhoneNumber2 { get; set; }
    }
}
