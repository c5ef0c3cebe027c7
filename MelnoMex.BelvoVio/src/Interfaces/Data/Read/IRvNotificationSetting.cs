/*
 * Turns notification of one EventType on or off through a non-nullable IsActive flag, optionally
 * scoped by matter, user and channel type ids.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvNotificationSetting 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
		  int ? MatterID { get; }

		
		
		  Guid ? UserID { get; }

		
		
		  int ? ChannelTypeID { get; }

		
		
        [StringLength(100)]
        		string EventType { get; }

		
		
        [Required]
        
        		bool IsActive { get; }

		
		#endregion		

     }   
}
