/*
 * Links an EmailID to a NameID with an optional EmailTypeID and a byte Sequence that ranges from 0
 * through 255.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Name - Email
	/// 
	/// 
	/// </summary>
    public interface IRvNameEmail 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int NameID { get; }

		
		
        [Required]
        
        		int EmailID { get; }

		
		
		  /// <summary>
		  /// Null leaves the email without a type id.
		  /// </summary>
		  int ? EmailTypeID { get; }

		
		
        [Required]
        
        		byte Sequence { get; }

		
		#endregion		

     }   
}
