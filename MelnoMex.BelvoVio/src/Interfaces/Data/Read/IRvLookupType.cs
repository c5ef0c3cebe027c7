/*
 * Describes a kind of lookup with a Required description, a Required byte DataType, an optional
 * internal flag, and optional count and value bounds.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Lookup types
	/// 
	/// 
	/// </summary>
    public interface IRvLookupType 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        [StringLength(254)]
        		string Description { get; }

		
		
		  bool ? IsInternal { get; }

		
		
        [Required]
        
        		byte DataType { get; }

		
		
		  /// <summary>
		  /// The count bounds are bytes, so they range from 0 to 255; the value bounds are doubles.
		  /// </summary>
		  byte ? MinCount { get; }

		
		
		  byte ? MaxCount { get; }

		
		
		  double ? MinValue { get; }

		
		
		  double ? MaxValue { get; }

		
		#endregion		

     }   
}
