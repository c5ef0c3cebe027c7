/*
 * Holds a staff code, which is Required and at most 20 characters, plus an IsActive flag that may
 * be null as well as true or false.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Model
{
	/// <summary>
	/// Staff Profile
	/// 
	/// 
	/// 
	/// </summary>
    public interface IRvStaff 
	{
        #region Model
		
	
		
        [StringLength(20)]
        [Required]
        		string StaffCode { get; }

		
		
		  bool ? IsActive { get; }

		
		#endregion		

     }   
}
