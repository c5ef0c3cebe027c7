/*
 * Holds one Required description of up to 255 characters, and rejects null, empty or
 * whitespace-only text.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
    public interface IRvStaffRole 
	{
        #region Model
		
	
		
        [Required]
        [StringLength(255)]
        		string Description { get; }

		
		#endregion		

     }   
}
