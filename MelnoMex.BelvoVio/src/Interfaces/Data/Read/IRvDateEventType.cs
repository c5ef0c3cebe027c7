/*
 * Short-keyed record that ties a description of up to 100 characters to a date type through
 * DateTypeID; only Id can be set through the interface.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Date event type
	/// 
	/// 
	/// </summary>
    public interface IRvDateEventType 
	{
        #region Model
		
	
		
        [Required]
        
        		short Id { get; set; }

		
		
        [Required]
        
        		short DateTypeID { get; }

		
		
        [Required]
		[StringLength(100)]
        		string Description { get; }

		
		#endregion		

     }   
}
