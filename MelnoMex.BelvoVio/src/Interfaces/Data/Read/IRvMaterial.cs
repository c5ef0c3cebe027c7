/*
 * Labelled item with a byte Type, an optional Sequence, an optional file name and URL, a nullable
 * Convey flag and a long description.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvMaterial 
	{
        #region Model
		
	
		
        [Required]
        
        		int Id { get; set; }

		
		
        [Required]
        
        		byte Type { get; }

		
		
		  int ? Sequence { get; }

		
		
        /// <summary>
        /// Label is the only Required text; the file name, URL and description may be null.
        /// </summary>
        [Required]
        [StringLength(254)]
        		string Label { get; }

		
		
        [StringLength(500)]
        		string FileName { get; }

		
		
        [StringLength(8000)]
        		string Url { get; }

		
		
		  bool ? Convey { get; }

		
		
        [StringLength(8000)]
        		string Description { get; }

		
		#endregion		

     }   
}
