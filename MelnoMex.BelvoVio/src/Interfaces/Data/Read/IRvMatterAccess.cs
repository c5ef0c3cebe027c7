/*
 * Access record that links a user Guid to a matter id at an AccessTime; every member is
 * non-nullable, so Required is always met on them.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvMatterAccess 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		Guid UserID { get; }

		
		
        [Required]
        
        		int MatterID { get; }

		
		
        [Required]
        
        		DateTime AccessTime { get; }

		
		#endregion		

     }   
}
