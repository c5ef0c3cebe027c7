/*
 * Read-only role name and description, both optional strings of at most 256 characters.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
    public interface IRvRole 
	{
        #region Model
		
	
		
        [StringLength(256)]
        		string RoleName { get; }

		
		
        [StringLength(256)]
        		string Description { get; }

		
		#endregion		

     }   
}
