/*
 * Text entry for a name with a short TextType, an optional subject of up to 254 characters, a
 * Required body of up to 8000, an optional author id, dates and sync error fields. It matches
 * IRvMatterText without SourceType and RemoteUser.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvNameText 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int NameID { get; }

		
		
		  int ? EnteredBy { get; }

		
		
        [Required]
        
        		short TextType { get; }

		
		
        [StringLength(254)]
        		string Subject { get; }

		
		
        [Required]
        [StringLength(8000)]
        		string Text { get; }

		
		
		  DateTime ? TextDate { get; }

		
		
		  DateTime ? LastUpdate { get; }

		
		
		  int ? SyncErrorID { get; }

		
		
        [StringLength(8000)]
        		string SyncErrorDescription { get; }

		
		#endregion		

     }   
}
