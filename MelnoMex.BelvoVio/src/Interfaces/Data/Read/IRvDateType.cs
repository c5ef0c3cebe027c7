/*
 * Holds only a Required description capped at 100 characters; Required rejects null, empty and
 * whitespace-only text.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Date type
	/// 
	/// 
	/// </summary>
    public interface IRvDateType 
	{
        #region Model
		
	
		
        [Required]
		[StringLength(100)]
        		string Description { get; }

		
		#endregion		

     }   
}
