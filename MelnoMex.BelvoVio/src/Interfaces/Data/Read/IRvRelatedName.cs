/*
 * Parent-to-child link between two name ids under a settable Id, with an optional RelationshipID;
 * both name ids are non-nullable.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Related Names
	/// 
	/// 
	/// </summary>
    public interface IRvRelatedName 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
		  int ? RelationshipID { get; }

		
		
        [Required]
        
        		int ParentNameID { get; }

		
		
        [Required]
        
        		int ChildNameID { get; }

		
		#endregion		

     }   
}
