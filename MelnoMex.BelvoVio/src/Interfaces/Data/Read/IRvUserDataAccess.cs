/*
 * Per-user data access flags: responsible, acting and assisting are plain bools, so each is always
 * true or false, while AllMatters may be null.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// DataAccessProfile
	/// </summary>
    public interface IRvUserDataAccess 
	{
        #region Model
		
	
		
        /// <summary>
        /// Only Id can be set through the interface.
        /// </summary>
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		Guid UserID { get; }

		
		
        [Required]
        
        		bool PersonResponsible { get; }

		
		
        [Required]
        
        		bool PersonActing { get; }

		
		
        [Required]
        
        		bool PersonAssisting { get; }

		
		
		  bool ? AllMatters { get; }

		
		#endregion		

     }   
}
