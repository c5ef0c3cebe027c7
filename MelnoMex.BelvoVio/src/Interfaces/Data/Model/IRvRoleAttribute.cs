/*
 * Holds a single external flag; Required is always met because a non-nullable bool is never null.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
    public interface IRvRoleAttribute 
	{
        #region Model
		
	
		
        [Required]
        
         bool IsExternal { get; }

		
		#endregion		

     }   
}
