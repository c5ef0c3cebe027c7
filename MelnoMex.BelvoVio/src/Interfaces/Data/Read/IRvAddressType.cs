/*
 * Exposes only a Required description of at most 50 characters and, unlike most Read interfaces
 * here, no Id.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Address Type
	/// 
	/// 
	/// </summary>
    public interface IRvAddressType 
	{
        #region Model
		
	
		
        [Required]
		[StringLength(50)]
        		string Description { get; }

		
		#endregion		

     }   
}
