using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Topic of a matter, holding data entries.
	/// </summary>
    public interface IRvMatterTopic 
	{
        [Required]
        [StringLength(254)]
        string Category { get; }

        [StringLength(254)]
        string Description { get; }

        float? SortOrder { get; }

        string Notes { get; }
     }   
}
