/*
 * Read-only set of a person's name parts, each with a DataAnnotations length cap; only LastName is
 * marked Required, so every other part may be null.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Person name
	/// </summary>
    public interface IRvName 
	{
        #region Model
		
	
		
        [StringLength(20)]
        		string Title { get; }

		
		
        [StringLength(254)]
        		string Salutation { get; }

		
		
        [StringLength(20)]
        		string Initials { get; }

		
		
        [StringLength(254)]
        		string FirstName { get; }

		
		
        [StringLength(254)]
        		string MiddleName { get; }

		
		
        /// <summary>
        /// Required rejects null, empty and whitespace-only text, and the cap is 254 characters.
        /// </summary>
        [Required]
        [StringLength(254)]
        		string LastName { get; }

		
		#endregion		

     }   
}
