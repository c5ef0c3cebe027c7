/*
 * Read-only organisation names and registration numbers; none is Required, so any may be null, and
 * StringLength caps each value.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Organisation
	/// </summary>
    public interface IRvOrganisation 
	{
        #region Model
		
	
		
        /// <summary>
        /// LongName allows up to 8000 characters, far above the 254 allowed for the other names.
        /// </summary>
        [StringLength(8000)]
        		string LongName { get; }

		
		
        [StringLength(254)]
        		string TradingName { get; }

		
		
        [StringLength(254)]
        		string CompanyName { get; }

		
		
        [StringLength(50)]
        		string ACN { get; }

		
		
        [StringLength(50)]
        		string ABN { get; }

		
		#endregion		

     }   
}
