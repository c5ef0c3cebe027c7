/*
 * Holds only a Required description of at most 50 characters; Required rejects null, empty and
 * whitespace-only text.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Organisation type
	/// </summary>
    public interface IRvOrganisationType 
	{
        #region Model
		
	
		
        [Required]
		[StringLength(50)]
        		string Description { get; }

		
		#endregion		

     }   
}
