using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    /// <summary>
    /// Per-user matter option holding a nullable IsVIP flag; MatterID and UserID are also nullable,
    /// unlike the ids in the other link records here.
    /// </summary>
    public interface IRvMatterUserOption 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
		  int ? MatterID { get; }

		
		
		  Guid ? UserID { get; }

		
		
		  bool ? IsVIP { get; }

		
		#endregion		

     }   
}
