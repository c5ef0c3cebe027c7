/*
 * Int-keyed, Required description of up to 8000 characters, with a byte Sequence that allows at
 * most 256 distinct values.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvNameType 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        [StringLength(8000)]
        		string Description { get; }

		
		
        [Required]
        
        		byte Sequence { get; }

		
		#endregion		

     }   
}
