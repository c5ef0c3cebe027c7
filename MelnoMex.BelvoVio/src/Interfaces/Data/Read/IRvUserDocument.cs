/*
 * Document record with a Required title and name of up to 254 characters each, an optional type of
 * up to 10 characters, and optional creation and update dates.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// NEW
	/// Stores new office styles and related info
	/// </summary>
    public interface IRvUserDocument 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        [StringLength(254)]
        		string Title { get; }

		
		
        [Required]
        [StringLength(254)]
        		string Name { get; }

		
		
        [StringLength(10)]
        		string Type { get; }

		
		
		  DateTime ? CreationDate { get; }

		
		
		  DateTime ? LastUpdate { get; }

		
		#endregion		

     }   
}
