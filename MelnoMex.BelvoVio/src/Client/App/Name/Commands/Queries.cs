/*
 * Defines queries that look up one party (identified by NameKey) for a tenant and user, all
 * sharing a generic base that mirrors the party command base. Each lookup class differs only in
 * the type argument it passes to PartyUserQry and in which constructors it offers. Unlike the
 * command base, NameKey and UserName have public setters, so they can be changed after
 * construction.
 */
using Newtonsoft.Json;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Read;
using MelnoMex.BelvoVio.Client.App.Name.Model;
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;

namespace MelnoMex.BelvoVio.Client.App.Name.Commands
{
    public class PartyUserQry<T> : TenantQry<T>, IPartyUserCmd, IRequireUserContext
    {
        public PartyUserQry()
            : base(null)
        {
        }

        public PartyUserQry(string nameKey) : base(null)
        {
            NameKey = nameKey;
        }

        /// <summary>
        /// The argument order here is username, tenant, nameKey, unlike PartyUserCmd, which takes
        /// tenant first.
        /// </summary>
        public PartyUserQry(string username, string tenant, string nameKey) : base(tenant)
        {
            UserName = username;
            NameKey = nameKey;
        }

        public string UserName
        {
            get;
            set;
        }

        public string NameKey
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the negation of UserName.IsNullOrWhitespace(), so a name made only of spaces
        /// counts as not specified.
        /// </summary>
        public bool HasUserSpecified()
        {
            return !UserName.IsNullOrWhitespace();
        }

        /// <summary>
        /// Does the same as setting UserName directly; it exists alongside the public setter to
        /// serve the IPartyUserCmd members.
        /// </summary>
        public void ForUser(string userName)
        {
            UserName = userName;
        }
    }

    public class LookupNameDetails : PartyUserQry<RjName>
    {
        public LookupNameDetails()
        {

        }

        public LookupNameDetails(string username, string tenant, string nameKey)
            : base(username, tenant, nameKey)
        {
        }

        public LookupNameDetails(string nameKey)
            : base(nameKey)
        {
            
        }        
    }

    /// <summary>
    /// Offers no constructor that takes a tenant or user, so the tenant stays null and the user
    /// must come through ForUser or the setter.
    /// </summary>
    public class LookupNameMessages : PartyUserQry<RvMessage[]>
    {
        public LookupNameMessages()
        {

        }

        public LookupNameMessages(string nameKey)
            : base(nameKey)
        {

        }
    }

    /// <summary>
    /// Takes the same constructor set as LookupNameDetails; only the type argument differs.
    /// </summary>
    public class LookupStaffDetails : PartyUserQry<RjStaffDetail>
    {
        public LookupStaffDetails()
        {

        }

        public LookupStaffDetails(string username, string tenant, string nameKey)
            : base(username, tenant, nameKey)
        {

        }

        public LookupStaffDetails(string nameKey)
            : base(nameKey)
        {

        }
    }

    /// <summary>
    /// Like LookupNameMessages, it can be built only with a party key or with nothing.
    /// </summary>
    public class LookupNameDocuments : PartyUserQry<RvDocument[]>
    {
        public LookupNameDocuments()
        {
        }

        public LookupNameDocuments(string nameKey)
            : base(nameKey)
        {
        }
    }
}
