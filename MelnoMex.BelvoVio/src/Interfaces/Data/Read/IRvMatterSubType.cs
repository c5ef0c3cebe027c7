/*
 * Int-keyed, Required description of at most 120 characters; only Id can be set through the
 * interface.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Matter subtype
	/// 
	/// 
	/// </summary>
    public interface IRvMatterSubType 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
		[StringLength(120)]
        		string Description { get; }

		
		#endregion		

     }   
}
