namespace BelvoVioApi.External
{
    /// <summary>
    /// The practice systems a tenant's "SourceSystem" setting names, by number. Leap is 0, the
    /// default of an unset setting, and Lawmaster keeps the number of BelvoVio.Common.SourceSystem;
    /// the systems that enum lacks follow it.
    /// </summary>
    public static class SourceSystemKeys
    {
        public const int NoneSpecified = -1;
        public const int LEAP = 0;
        public const int LawMaster3 = 9;
        public const int PracticeMaster14Point1Onwards = 10;
        public const int PracticeEssentials15Point4Onwards = 11;
        public const int ILAP = 12;
        public const int Chambers = 13;
        public const int Pelvelia = 14;
        public const int Interpreter = 15;
        public const int AdvancedInformationTechnology = 16;
    }
}
