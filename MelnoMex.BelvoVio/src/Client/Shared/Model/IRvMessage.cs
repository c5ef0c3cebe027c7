/*
 * Declares the read-only shape of a message. Data annotations mark MessageKey as required and cap
 * the lengths of the key and the text fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Client.Shared.Model
{
	/// <summary>
	/// Message on a matter or party.
	/// </summary>
    public interface IRvMessage 
	{
        /// <summary>
        /// A validator honouring these annotations rejects a null or empty key and any key longer
        /// than 60 characters.
        /// </summary>
        [Required]
        [StringLength(60)]
        string MessageKey { get; }

        [StringLength(254)]
        string UserName { get; }

        [StringLength(254)]
        string EnteredBy { get; }

        bool IsInternal { get; }

        bool PublishedByInternal { get; }

        DateTime Timestamp { get; }

        DateTime LastUpdate { get; }

        [StringLength(254)]
        string Subject { get; }

        /// <summary>
        /// The body has no length cap, unlike Subject.
        /// </summary>
        string Message { get; }
     }   
}
