/*
 * Account data for a user, exposed through IRvUserAttribute: a password-reminder flag,
 * registration date, logo, firm name, column setup for the matter summary grid, and matter
 * security rules.
 */
using MelnoMex.BelvoVio.Client.App.Matter;
using MelnoMex.BelvoVio.Interfaces.Data.Read;
using System;

namespace MelnoMex.BelvoVio.Client.App.User.Model
{
    public class RvUserAccountInfo : IRvUserAttribute
    {
        /// <summary>
        /// Nullable, so null can be told apart from an explicit false.
        /// </summary>
        public bool? ChangePasswordReminder { get; set; }

        public bool Active { get; private set; }

        public DateTime? DateRegisteredToApp { get; set; }

        public string Logo { get; set; }

        public string FirmName { get; set; }

        public MatterSummaryColumnConfiguration[] MatterSummaryGrid { get; set; }

        public RvMatterDetailSetting[] UserSecurityRules { get; set; }
    }
}
