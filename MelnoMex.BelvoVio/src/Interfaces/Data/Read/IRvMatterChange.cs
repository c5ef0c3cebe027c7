/*
 * Carries a byte Category, an optional EntityID, up to 8000 characters of change text and a
 * non-nullable ChangeTime for one MatterID.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Each row contains a change to a matter
	/// 
	/// 
	/// </summary>
    public interface IRvMatterChange 
	{
        #region Model
		
	
		
        /// <summary>
        /// Only Id can be set through the interface.
        /// </summary>
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int MatterID { get; }

		
		
        [Required]
        
        		byte Category { get; }

		
		
		  int ? EntityID { get; }

		
		
        [StringLength(8000)]
        		string Change { get; }

		
		
        [Required]
        
        		DateTime ChangeTime { get; }

		
		#endregion		

     }   
}
