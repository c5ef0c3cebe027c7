/*
 * Per-user access view with a Required email of up to 256 characters and nullable responsible,
 * acting, assisting and all-matters flags.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// NEW
	/// Users data access view table
	/// 
	/// 
	/// </summary>
    public interface IRvPublishedUser 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		Guid UserID { get; }

		
		
        [Required]
        [StringLength(256)]
        		string UserEmail { get; }

		
		
		  /// <summary>
		  /// These flags are nullable here, whereas IRvUserDataAccess declares the first three as
		  /// plain bools.
		  /// </summary>
		  bool ? PersonResponsible { get; }

		
		
		  bool ? PersonActing { get; }

		
		
		  bool ? PersonAssisting { get; }

		
		
		  bool ? AllMatters { get; }

		
		#endregion		

     }   
}
