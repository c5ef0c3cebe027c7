/*
 * Text entry for a matter with short TextType and byte SourceType codes, an optional subject, a
 * Required body of up to 8000 characters, author and update details, and sync error fields.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Matter text
	/// 
	/// 
	/// </summary>
    public interface IRvMatterText 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int MatterID { get; }

		
		
        [Required]
        
        		short TextType { get; }

		
		
        [Required]
        
        		byte SourceType { get; }

		
		
        [StringLength(254)]
        		string Subject { get; }

		
		
        [Required]
        [StringLength(8000)]
        		string Text { get; }

		
		
		  DateTime ? TextDate { get; }

		
		
		  int ? EnteredBy { get; }

		
		
        [StringLength(254)]
        		string RemoteUser { get; }

		
		
		  DateTime ? LastUpdate { get; }

		
		
		  /// <summary>
		  /// SyncErrorID and SyncErrorDescription are both nullable, so an entry can carry no error
		  /// at all.
		  /// </summary>
		  int ? SyncErrorID { get; }

		
		
        [StringLength(8000)]
        		string SyncErrorDescription { get; }

		
		#endregion		

     }   
}
