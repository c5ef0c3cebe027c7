/*
 * Per-user option for a name with a nullable IsVIP flag and user Guid, plus two LinkedIn strings
 * of up to 4000 characters each.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvNameUserOption 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int NameID { get; }

		
		
		  Guid ? UserID { get; }

		
		
		  bool ? IsVIP { get; }

		
		
        [StringLength(4000)]
        		string LinkedInID { get; }

		
		
        [StringLength(4000)]
        		string LinkedInAuthToken { get; }

		
		#endregion		

     }   
}
