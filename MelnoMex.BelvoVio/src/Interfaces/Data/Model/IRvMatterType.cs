/*
 * Read-only matter type whose Description is Required and at most 254 characters, and whose State
 * is optional, up to 60.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Matter type.
	/// </summary>
    public interface IRvMatterType 
	{
        [Required]
        [StringLength(254)]
        string Description { get; }

        [StringLength(60)]
        string State { get; }
     }   
}
