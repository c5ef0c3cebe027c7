/*
 * A tenant query that also names one matter by file number, fixed at construction.
 */
using MelnoMex.BelvoVio.Domain.Data.Querys;

namespace MelnoMex.BelvoVio.Domain.Data.Querys
{
    public class MatterQry<TResult> : TenantQry<TResult>
    {

        public string FileNumber { get; private set; }

        public MatterQry(string tenant, string fileNumber)
            : base(tenant)
        {
            FileNumber = fileNumber;
        }

    }
}
