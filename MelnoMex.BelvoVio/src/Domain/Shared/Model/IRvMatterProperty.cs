using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Domain.Shared.Model
{
	/// <summary>
	/// Properties of a matter: its stage, FIRB status, family, property and the label shown for
	/// the property.
	/// </summary>
    public interface IRvMatterProperty 
	{
        [StringLength(254)]
        string Stage { get; }

        bool? FIRB { get; }

        [StringLength(254)]
        string Family { get; }

        [StringLength(254)]
        string Property { get; }

        [StringLength(254)]
        string PropertyLabel { get; }
     }   
}
