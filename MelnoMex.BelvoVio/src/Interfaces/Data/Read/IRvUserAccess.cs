/*
 * Records a user Guid with an AccessTime under a settable Id, like IRvMatterAccess without a
 * matter.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvUserAccess 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		Guid UserID { get; }

		
		
        [Required]
        
        		DateTime AccessTime { get; }

		
		#endregion		

     }   
}
