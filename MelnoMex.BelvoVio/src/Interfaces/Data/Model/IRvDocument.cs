using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Document on a matter; Roles lists the roles it is limited to (none means every role).
	/// </summary>
    public interface IRvDocument 
	{
        [StringLength(60)]
        string FileNumber { get; }

        [StringLength(254)]
        string EnteredBy { get; }

        [StringLength(254)]
        string Title { get; }

        [Required]
        [StringLength(254)]
        string Name { get; }

        [StringLength(60)]
        string Type { get; }

        string[] Roles { get; }

        DateTime? CreationDate { get; }

        DateTime? LastUpdate { get; }

        bool? CanBeUsedExternally { get; }

        string Notes { get; }
     }   
}
