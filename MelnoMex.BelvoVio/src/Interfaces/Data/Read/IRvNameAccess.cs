/*
 * Access record that links a user Guid to a NameID at an AccessTime; it mirrors IRvMatterAccess
 * but is keyed on names instead of matters.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvNameAccess 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		Guid UserID { get; }

		
		
        [Required]
        
        		int NameID { get; }

		
		
        [Required]
        
        		DateTime AccessTime { get; }

		
		#endregion		

     }   
}
