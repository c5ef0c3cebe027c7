/*
 * Links a PhoneID to a MatterRelationshipID under a settable Id; unlike the email link, it carries
 * no Sequence.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Related Name - Phone
	/// 
	/// </summary>
    public interface IRvMatterRelationshipPhone 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int MatterRelationshipID { get; }

		
		
        [Required]
        
        		int PhoneID { get; }

		
		#endregion		

     }   
}
