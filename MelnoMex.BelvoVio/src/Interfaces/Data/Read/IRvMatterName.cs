/*
 * Ties a name to a matter under a name type, with an optional reference of up to 160 characters,
 * an optional relationship id and a float sort order.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Related Names
	/// 
	/// 
	/// </summary>
    public interface IRvMatterName 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		int MatterID { get; }

		
		
        [Required]
        
        		int NameID { get; }

		
		
        [Required]
        
        		int NameTypeID { get; }

		
		
        [StringLength(160)]
        		string Reference { get; }

		
		
		  int ? MatterRelationshipID { get; }

		
		
		  float ? SortOrder { get; }

		
		#endregion		

     }   
}
