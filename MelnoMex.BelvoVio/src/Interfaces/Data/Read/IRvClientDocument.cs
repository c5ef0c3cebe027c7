/*
 * Document flags and notes: IsPrivate is nullable, while SentToFirm is a plain bool that always
 * holds true or false.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvClientDocument 
	{
        #region Model
		
	
		
		  bool ? IsPrivate { get; }

		
		
        [StringLength(8000)]
        		string Notes { get; }

		 bool SentToFirm { get; }

		
		#endregion		

     }   
}
