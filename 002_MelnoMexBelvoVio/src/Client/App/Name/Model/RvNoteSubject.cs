using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
using MelnoMex.BelvoVio.Domain.Data.RjSql;
using MelnoMex.BelvoVio.Domain.Orm.Data;
using MelnoMex.BelvoVio.Domain.Orm.Query.QueryBuilder;
using MelnoMex.BelvoVio.Domain.Orm.ResultMap;

namespace MelnoMex.BelvoVio.Client.App.Name.Model
{
    /// <summary>
    /// Exposes the inherited StringValue as a read-only Subject.
    /// </summary>
    public class RvNoteSubject : RvLookupString
    {
        public string Subject { get { return StringValue; } }
    }
}
