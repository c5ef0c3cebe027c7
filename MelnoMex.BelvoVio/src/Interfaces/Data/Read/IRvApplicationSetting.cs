/*
 * Named setting with optional typed slots for a bool, an integer, a string or a byte array, and an
 * optional user Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvApplicationSetting 
	{
        #region Model
		
	
		
        [Required]
		[StringLength(256)]
        		string Name { get; }

		
		
		  Guid ? UserId { get;  }
		
		
		bool ? BoolValue { get; }

		
		
		int ? IntegerValue { get; }

		
		
        [StringLength(8000)]
        		string StringValue { get; }

		
		
		/// <summary>
		/// Unlike the string slot, the byte array has no length cap.
		/// </summary>
		byte[] BlobValue { get; }

		
		#endregion		

     }   
}
