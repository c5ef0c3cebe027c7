/*
 * Int-keyed description of up to 50 characters; Id can be set through the interface, while
 * Description is read-only.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Email type
	/// 
	/// 
	/// </summary>
    public interface IRvEmailType 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
		[StringLength(50)]
        		string Description { get; }

		
		#endregion		

     }   
}
