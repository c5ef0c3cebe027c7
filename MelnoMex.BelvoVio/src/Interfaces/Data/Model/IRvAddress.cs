/*
 * Read-only address parts, each capped by a StringLength maximum for DataAnnotations validation:
 * 254 characters for name, street and suburb, 60 for state, and 20 for floor, number and postcode.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Postal or street address; every part is optional text.
	/// </summary>
    public interface IRvAddress 
	{
        [StringLength(254)]
        string Name { get; }

        [StringLength(20)]
        string Floor { get; }

        [StringLength(20)]
        string Number { get; }

        [StringLength(254)]
        string Street { get; }

        [StringLength(254)]
        string Suburb { get; }

        [StringLength(60)]
        string State { get; }

        [StringLength(20)]
        string Postcode { get; }
     }   
}
