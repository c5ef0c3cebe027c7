using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// NEW
	/// This table holds events once they have been triggered
	/// but before they have been approved/actioned.
	/// Once approved/actioned rows will be removed.
	/// 
	/// </summary>
    public interface IRvPendingEvent 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        /// <summary>
        /// Timestamp is required, but Required does not reject a default DateTime.
        /// </summary>
        [Required]
        
        		DateTime Timestamp { get; }

		
		
        [Required]
        
        		int MatterID { get; }

		
		
		  Guid ? UserID { get; }

		
		
        /// <summary>
        /// EventType is required here and holds up to 100 characters, matching
        /// IRvNotificationSetting.EventType.
        /// </summary>
        [Required]
        [StringLength(100)]
        		string EventType { get; }

		
		
		  /// <summary>
		  /// EventSideEffectID is nullable.
		  /// </summary>
		  int ? EventSideEffectID { get; }

		
		
        [StringLength(8000)]
        		string EventMessage { get; }

		
		#endregion		

     }   
}
