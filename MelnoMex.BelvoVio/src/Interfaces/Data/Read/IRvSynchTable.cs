/*
 * Short-keyed entry that names a table, with a Synchronise flag and an optional byte Sequence;
 * TableName is Required and at most 50 characters.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Synchronisation control table
	/// 
	/// 
	/// </summary>
    public interface IRvSynchTable 
	{
        #region Model
		
	
		
        [Required]
        
        		short Id { get; set; }

		
		
        [Required]
        [StringLength(50)]
        		string TableName { get; }

		
		
        [Required]
        
        		bool Synchronise { get; }

		
		
		  byte ? Sequence { get; }

		
		#endregion		

     }   
}
