using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Person on a matter or in the firm, with date of birth.
	/// </summary>
    public interface IRvIndividual 
	{
        DateTime? DateOfBirth { get; }
     }   
}
