/*
 * Scheduled task with byte TaskType and FrequencyType codes, an optional byte Frequency, an
 * optional start and end window, a nullable Enabled flag and an optional user.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Scheduled reports tasks
	/// 
	/// 
	/// </summary>
    public interface IRvScheduledTask 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
		  Guid ? UserID { get; }

		
		
        [Required]
        
        		byte TaskType { get; }

		
		
        [Required]
        
        		byte FrequencyType { get; }

		
		
		  byte ? Frequency { get; }

		
		
		  DateTime ? FrequencyStart { get; }

		
		
		  DateTime ? FrequencyEnd { get; }

		
		
		  bool ? Enabled { get; }

		
		#endregion		

     }   
}
