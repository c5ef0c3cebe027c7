using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Definition of a matter topic data field.
	/// </summary>
    public interface IRvDataField 
	{
        [Required]
        [StringLength(254)]
        string Label { get; }

        byte? Type { get; }

        int? SortOrder { get; }

        [StringLength(254)]
        string DataFormat { get; }
     }   
}
