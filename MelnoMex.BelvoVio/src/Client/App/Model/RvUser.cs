/*
 * A user account of a firm, identified by user name. Beyond the name it carries an id, first and
 * last names, a role, a brand id, a friendly name and an organisation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using MelnoMex.BelvoVio.Interfaces.Data;

namespace MelnoMex.BelvoVio.Client.App.Model
{
    public class RvUser
    {
        public string UserName { get; private set; }

        public Guid UserId { get; private set; }

        public string FirstName { get; private set; }

        public string LastName { get; private set; }

        public RvRole Role { get; private set; }
        
        public int? BrandId { get; private set; }

        public string FriendlyName { get; private set; }

        public string Organisation { get; private set; }

        public RvUser(RvRole role, string lastName, string firstName, Guid userId, string userName)
        {
            Role = role;
            LastName = lastName;
            FirstName = firstName;
            UserId = userId;
            UserName = userName;
        }

        /// <summary>
        /// Sets only the name, as used when replaying UserCreatedEvent. Role stays null until
        /// SetRole, and the other fields keep their defaults until UpdateUser.
        /// </summary>
        public RvUser(string username)
        {
            UserName = username;
        }

        public void SetRole(string roleName)
        {
            // Builds a new role from the name with IsExternal false, separate from the firm's
            // Roles entries.
            Role = new RvRole(roleName);
        }

        public void UpdateUser(string friendlyName, string organisation, int? brandId)
        {
            FriendlyName = friendlyName;
            Organisation = organisation;
            BrandId = brandId;
        }
    }
}
