/*
 * Links a PhoneNumberID to a NameID with a byte Sequence; all members are non-nullable, so
 * Required is always met on them.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvNamePhoneNumber 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int NameID { get; }

		
		
        [Required]
        
        		int PhoneNumberID { get; }

		
		
        [Required]
        
        		byte Sequence { get; }

		
		#endregion		

     }   
}
