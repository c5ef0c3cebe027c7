namespace Belvovio.Droid.Common
{
    /// <summary>
    /// Ids of the resources under Resources/ (the class the Android build generates from them).
    /// </summary>
    public partial class Resource
    {
        public partial class Id
        {
            public const int sliding_tabs = 0x7f080000;
            public const int toolbar = 0x7f080001;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f0a0000;
            public const int Toolbar = 0x7f0a0001;
        }
    }
}
