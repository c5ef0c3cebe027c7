using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Email address of a party, with its type.
	/// </summary>
    public interface IRvEmail 
	{
        [StringLength(254)]
        string EmailAddress { get; }

        [StringLength(60)]
        string Type { get; }
     }   
}
