/*
 * Read-only relationship row: category and description capped at 254 characters, LongDescription
 * and Notes with no length limit, a byte role and an optional sort order.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Relationship between a matter and its parties.
	/// </summary>
    public interface IRvMatterRelationship 
	{
        [StringLength(254)]
        string Category { get; }

        byte RelationshipRole { get; }

        [StringLength(254)]
        string Description { get; }

        string LongDescription { get; }

        float? SortOrder { get; }

        string Notes { get; }
     }   
}
