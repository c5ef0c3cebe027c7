/*
 * Short-keyed setting that marks a detail, identified by DetailType and DetailID, as Hidden or
 * not, optionally for one role Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Matter Detail Settings
	/// </summary>
    public interface IRvMatterDetailSetting 
	{
        #region Model
		
	
		
        [Required]
        
        		short Id { get; set; }

		
		
        [Required]
        
        		short DetailType { get; }

		
		
        [Required]
        
        		short DetailID { get; }

		
		
        /// <summary>
        /// Hidden is a plain bool, so Required never fails on it.
        /// </summary>
        [Required]
        
        		bool Hidden { get; }

		
		
		  Guid ? RoleID { get; }

		
		#endregion		

     }   
}
