using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// This table indicates which scripts have been applied to this database
	/// </summary>
    public interface IRvProvisioningSchema 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		DateTime ProvisionedDate { get; }

		
		
        /// <summary>
        /// ScopeName is required and holds up to 50 characters.
        /// </summary>
        [Required]
		[StringLength(50)]
        		string ScopeName { get; }

		
		
        /// <summary>
        /// Version is a decimal, so values such as 1.10 and 1.1 compare as equal.
        /// </summary>
        [Required]
        
        		decimal Version { get; }

		
		#endregion		

     }   
}
