/*
 * Pairs an event Type string with a DotNetType string under a settable int Id; both strings are
 * Required and capped at 200 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Event Types
	/// </summary>
    public interface IRvEventType 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        [StringLength(200)]
        		string Type { get; }

		
		
        [Required]
        [StringLength(200)]
        		string DotNetType { get; }

		
		#endregion		

     }   
}
