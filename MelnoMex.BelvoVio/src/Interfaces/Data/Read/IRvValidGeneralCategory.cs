/*
 * Read shape of a category row with a required description of up to 50 characters and an ordering
 * value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvValidGeneralCategory
    {
        [Required]
        Int32 Id { get; set; }


        [Required]
        [StringLength(50)]
        String Description { get; }

        /// <summary>
        /// Byte limits the sequence to 0 through 255.
        /// </summary>
        [Required]
        Byte Sequence { get; }

    }
}
