/*
 * Defines commands aimed at one party (identified by NameKey) on behalf of a tenant and a user,
 * built on a shared generic base that holds the party key and user name. FavouritePartyCmd carries
 * a favourite flag and AttachPartyMessageCmd carries a message stamped at construction. The user
 * name can be left empty and supplied later: a caller tests it with HasUserSpecified and sets it
 * with ForUser.
 */
using System;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Name.Model;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;

namespace MelnoMex.BelvoVio.Client.App.Name.Commands
{
    /// <summary>
    /// NameKey and UserName have private setters, so after construction ForUser is the only way to
    /// change the user, and NameKey cannot change at all.
    /// </summary>
    public class PartyUserCmd<T> : TenantCmd<T>, IPartyUserCmd, IRequireUserContext {

        public string NameKey {get; private set;}

        public string UserName {get; private set;}

        public PartyUserCmd() : base(null) {}

        public PartyUserCmd(string tenant, string nameKey, string userName) : base(tenant) {
            this.NameKey = nameKey;
            this.UserName = userName;
        }

        /// <summary>
        /// Returns the negation of UserName.IsNullOrWhitespace(), so a name made only of spaces
        /// counts as not specified.
        /// </summary>
        public bool HasUserSpecified() {
            return !UserName.IsNullOrWhitespace();
        }

        public void ForUser(string userName) {
            this.UserName = userName;
        }
    }

    public class FavouritePartyCmd : PartyUserCmd<bool>
    {
        public bool ShouldFavourite { get; set; }
        /// <summary>
        /// Leaves tenant, party key and user as null, and ShouldFavourite as false until it is set.
        /// </summary>
        public FavouritePartyCmd() : base(null, null, null) { }
        /// <summary>
        /// Only the party and flag are given here; tenant and user stay null.
        /// </summary>
        public FavouritePartyCmd(string nameKey, bool shouldFavourite) : this(null, nameKey, null, shouldFavourite) { }

        public FavouritePartyCmd(string tenant, string nameKey, string userName, bool shouldFavourite) : base(tenant, nameKey, userName)
        {
            this.ShouldFavourite = shouldFavourite;
        }
    }

    public class AttachPartyMessageCmd : PartyUserCmd<long>
    {
        public DateTime Created { get; private set; }
        public Boolean IsInternal { get; private set; }
        public String Subject { get; private set; }
        public String Message { get; private set; }
        public String EnteredBy { get; private set; }

        /// <summary>
        /// Chains to the base parameterless constructor, so the tenant is null and every message
        /// field keeps its default.
        /// </summary>
        public AttachPartyMessageCmd() { }

        /// <summary>
        /// The parameter order is tenant, userName, nameKey, but the base takes tenant, nameKey,
        /// userName, so the arguments are swapped on the way up.
        /// </summary>
        public AttachPartyMessageCmd(string tenant, string userName, string nameKey, string subject, string message, bool isInternal)
            : base(tenant, nameKey, userName)
        {
            // Stamped with local machine time when the object is built, not when the command is
            // handled; EnteredBy is not set by any constructor here.
            Created = DateTime.Now;
            Subject = subject;
            Message = message;
            IsInternal = isInternal;
        }

        /// <summary>
        /// The user name passes as null, so a caller must supply it through ForUser.
        /// </summary>
        public AttachPartyMessageCmd(string nameKey, string subject, string message, bool isInternal)
            : this(null, null, nameKey, subject, message, isInternal) { }

        /// <summary>
        /// Differs from the four-argument overload only by the leading userName; both leave the
        /// tenant null.
        /// </summary>
        public AttachPartyMessageCmd(string userName, string nameKey, string subject, string message, bool isInternal)
            : this(null, userName, nameKey, subject, message, isInternal) { }
    }
}
