/*
 * Links an AddressID to a NameID under a settable Id; AddressTypeID is nullable, so an address may
 * have no type.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Name Address
	/// </summary>
    public interface IRvNameAddress 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int NameID { get; }

		
		
        [Required]
        
        		int AddressID { get; }

		
		
		  int ? AddressTypeID { get; }

		
		#endregion		

     }   
}
