/*
 * Comment awaiting approval, with a Required MatterID and comment text of up to 8000 characters.
 * It also holds an optional matter code, subject, poster, author name id, creation time, internal
 * flag and sync error details.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// NEW
	/// Stores unapproved comments written by external members.
	/// </summary>
    public interface IRvPendingComment 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int MatterID { get; }

		
		
        [StringLength(20)]
        		string MatterInternalCode { get; }

		
		
        [StringLength(254)]
        		string Subject { get; }

		
		
        /// <summary>
        /// Required rejects null, empty and whitespace-only comments, and StringLength rejects
        /// anything over 8000 characters.
        /// </summary>
        [Required]
        [StringLength(8000)]
        		string Comment { get; }

		
		
        [StringLength(80)]
        		string PostedBy { get; }

		
		
		  int ? EnteredByNameID { get; }

		
		
		  DateTime ? CreatedDate { get; }

		
		
		  bool ? IsInternal { get; }

		
		
		  int ? SyncErrorID { get; }

		
		
        [StringLength(8000)]
        		string SyncErrorDescription { get; }

		
		#endregion		

     }   
}
