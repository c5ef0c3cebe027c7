/*
 * Links an EmailID to a MatterRelationshipID under a settable Id, with a byte Sequence limited to
 * 0 through 255.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Related name - Email
	/// 
	/// 
	/// </summary>
    public interface IRvMatterRelationshipEmail 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int MatterRelationshipID { get; }

		
		
        [Required]
        
        		int EmailID { get; }

		
		
        /// <summary>
        /// Non-nullable, so each link has a sequence value.
        /// </summary>
        [Required]
        
        		byte Sequence { get; }

		
		#endregion		

     }   
}
