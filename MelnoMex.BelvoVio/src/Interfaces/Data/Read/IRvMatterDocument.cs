/*
 * Pairs a MatterID with a DocumentID under its own settable Id; all three are non-nullable ints,
 * so Required always passes.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Matter Documents link table.
	/// </summary>
    public interface IRvMatterDocument 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int MatterID { get; }

		
		
        [Required]
        
        		int DocumentID { get; }

		
		#endregion		

     }   
}
