/*
 * Notification record holding a matter id, an optional name id, the poster, comment text, an email
 * address and an optional logged time.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// ALTER the table
	/// SET POSTED BY FIELD 
	/// TO CHARACTER VARYING (80)
	/// </summary>
    public interface IRvCommentNotificationHistory 
	{
        #region Model
		
	
		
        /// <summary>
        /// Id is the only member that can be set through the interface.
        /// </summary>
        [Required]
        
        		int Id { get; set; }

		
		
        /// <summary>
        /// Required cannot fail on an int, so a value of 0 passes.
        /// </summary>
        [Required]
        
        		int MatterID { get; }

		
		
        [StringLength(80)]
        		string PostedBy { get; }

		
		
        [StringLength(8000)]
        		string Comment { get; }

		
		
        [StringLength(256)]
        		string EmailAddress { get; }

		
		
		  DateTime ? LoggedDate { get; }

		
		
		  int ? NameID { get; }

		
		#endregion		

     }   
}
