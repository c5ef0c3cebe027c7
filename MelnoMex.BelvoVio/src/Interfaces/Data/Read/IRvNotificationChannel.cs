/*
 * Int-keyed channel entry whose Description is optional and capped at 500 characters; unlike most
 * descriptions here, it is not Required.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Notification Channel Types
	/// 
	/// 
	/// </summary>
    public interface IRvNotificationChannel 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [StringLength(500)]
        		string Description { get; }

		
		#endregion		

     }   
}
