/*
 * Read-only agenda entry: text parts capped by StringLength, a date and a sort order that may be
 * absent, and flags for completion and system criticality.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Date on a matter's agenda.
	/// </summary>
    public interface IRvMatterDate 
	{
        [StringLength(254)]
        string DateCategory { get; }

        [StringLength(254)]
        string Description { get; }

        [StringLength(60)]
        string Type { get; }

        bool SystemCritical { get; }

        DateTime? MatterDate { get; }

        bool Completed { get; }

        float? SortOrder { get; }
     }   
}
