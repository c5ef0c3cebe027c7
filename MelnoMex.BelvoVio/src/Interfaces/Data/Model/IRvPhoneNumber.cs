/*
 * Read-only phone number split into dialling parts, each an optional string with its own length
 * cap, plus an integer Sequence.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Phone number
	/// </summary>
    public interface IRvPhoneNumber 
	{
        #region Model
		
	
		
        [StringLength(10)]
        		string ISD { get; }

		
		
        [StringLength(20)]
        		string AreaCode { get; }

		
		
        [StringLength(60)]
        		string Number { get; }

		
		
        [StringLength(20)]
        		string Extension { get; }

		
		
		/// <summary>
		/// A non-nullable int, so every number carries a sequence value; no range is set here.
		/// </summary>
		int Sequence { get; }

		
		#endregion		

     }   
}
