/*
 * Read-only country name and code, which StringLength caps at 254 and 10 characters for
 * DataAnnotations validation.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Country, with its code.
	/// </summary>
    public interface IRvCountry 
	{
        [StringLength(254)]
        string Country { get; }

        [StringLength(10)]
        string CountryCode { get; }
     }   
}
