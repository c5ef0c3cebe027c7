/*
 * Read shape of a notification channel row that ties a user Guid to a channel type number, with a
 * parameter of up to 500 characters and a timestamp.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
    public interface IRvUserNotificationChannel
    {
        /// <summary>
        /// Only Id is settable; all other members here are get-only.
        /// </summary>
        [Required]
        int Id { get; set; }


        [Required]
        int ChannelTypeID { get; }

        [Required]
        Guid UserID { get; }


        [StringLength(500)]
        String ChannelParameter { get;  }


        [Required]
        DateTime Timestamp { get; }

    }
}
