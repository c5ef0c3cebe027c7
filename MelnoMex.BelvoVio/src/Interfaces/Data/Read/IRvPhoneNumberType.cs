/*
 * Int-keyed, Required description of at most 50 characters, the same shape as IRvEmailType.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Phone number type
	/// 
	/// 
	/// </summary>
    public interface IRvPhoneNumberType 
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
