/*
 * Read shape of a row that pairs a matter type ID with a relationship category ID; only Id is
 * settable.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvValidMatterTypeRelationship
    {
        [Required]
        Int32 Id { get; set; }


        [Required]
        Int32 MatterTypeID { get; }

        [Required]
        Int32 RelationshipCategoryID { get; }

    }
}
