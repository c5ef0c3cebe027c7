/*
 * Comment record with optional matter and user links, comment text of up to 8000 characters, a
 * poster name of up to 80 and an optional creation time.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// NEW
	/// Stores approved external comments
	/// </summary>
    public interface IRvExternalCommentHistory 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
		  /// <summary>
		  /// Unlike IRvPendingComment, MatterID here is nullable.
		  /// </summary>
		  int ? MatterID { get; }

		
		
		  Guid ? UserID { get; }

		
		
        [StringLength(8000)]
        		string Comment { get; }

		
		
        [StringLength(80)]
        		string PostedBy { get; }

		
		
		  DateTime ? CreatedDate { get; }

		
		#endregion		

     }   
}
