/*
 * Ties a ReportID to a UserID under a settable Id, with a nullable CreatedDate and an optional
 * ScheduledTaskID.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Scheduled report history
	/// 
	/// 
	/// </summary>
    public interface IRvScheduledReportHistory 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int ReportID { get; }

		
		
        [Required]
        
        		Guid UserID { get; }

		
		
		  DateTime ? CreatedDate { get; }

		
		
		  int ? ScheduledTaskID { get; }

		
		#endregion		

     }   
}
