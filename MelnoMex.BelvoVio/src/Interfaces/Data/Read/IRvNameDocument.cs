/*
 * Links a DocumentID to a NameID, with an optional UserID Guid; only Id can be assigned through
 * the interface.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvNameDocument 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int NameID { get; }

		
		
		  Guid ? UserID { get; }

		
		
        [Required]
        
        		int DocumentID { get; }

		
		#endregion		

     }   
}
