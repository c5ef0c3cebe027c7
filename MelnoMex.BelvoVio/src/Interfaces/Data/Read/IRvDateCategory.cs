/*
 * Holds only a Required description of up to 100 characters; null, empty or whitespace-only text
 * fails Required.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Date category
	/// 
	/// 
	/// </summary>
    public interface IRvDateCategory 
	{
        #region Model
		
	
		
        [Required]
		[StringLength(100)]
        		string Description { get; }

		
		#endregion		

     }   
}
