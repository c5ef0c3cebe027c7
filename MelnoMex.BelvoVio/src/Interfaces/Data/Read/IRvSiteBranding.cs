/*
 * Named branding entry with a Required title and theme id; LogoID is the one optional member and,
 * like Name and ThemeID, is capped at 50 characters.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Site Branding Themes
	/// 
	/// 
	/// </summary>
    public interface IRvSiteBranding 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
		[StringLength(50)]
        		string Name { get; }

		
		
        [Required]
		[StringLength(254)]
        		string Title { get; }

		
		
        [Required]
		[StringLength(50)]
        		string ThemeID { get; }

		
		
        [StringLength(50)]
        		string LogoID { get; }

		
		#endregion		

     }   
}
