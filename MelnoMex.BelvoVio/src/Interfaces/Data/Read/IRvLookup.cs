/*
 * One value of a lookup type, identified by LookupTypeID, with an optional sequence and separate
 * nullable slots for a string, a bool, a date, a number and a 36-character ImageValue string.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Lookups
	/// 
	/// 
	/// </summary>
    public interface IRvLookup 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int LookupTypeID { get; }

		
		
		  int ? LookupSequence { get; }

		
		
        [StringLength(4000)]
        		string StringValue { get; }

		
		
		  bool ? BoolValue { get; }

		
		
		  DateTime ? DateValue { get; }

		
		
		  double ? NumberValue { get; }

		
		
        [StringLength(36)]
        		string ImageValue { get; }

		
		#endregion		

     }   
}
