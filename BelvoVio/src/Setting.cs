/*
 * SQLite row holding one named setting's string value, with an auto-incremented Id.
 */
using SQLite;
namespace BelvoVio
{
    public class Setting
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public SettingNames SettingName { get; set; }

        public string Value { get; set; }
    }
}
