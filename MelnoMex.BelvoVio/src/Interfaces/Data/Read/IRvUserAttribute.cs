/*
 * User flags: Active is a plain bool, so Required always holds, while ChangePasswordReminder and
 * DateRegisteredToApp may be null.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvUserAttribute 
	{
        #region Model
		
	
		
		  bool ? ChangePasswordReminder { get; }

		
		
        [Required]
		
        		bool Active { get; }

		
		
		  DateTime ? DateRegisteredToApp { get; }

		
		#endregion		

     }   
}
