/*
 * Mutable record of one staff member on a matter: role, display name, name parts, title, sequence
 * and sort order, plus lists of email addresses and phone numbers.
 * RvIndividual.ApplyResult(RjStaff) reads the name parts, the title and both lists to build its
 * own name and contact arrays.
 */
using System;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjStaff {
        String _MatterRole;
        String _DisplayName;
        String _FirstName;
        String _MiddleName;
        String _LastName;
        String _Title;
        public int ID { get; set; }
        public int Sequence { get; set; }
        public String MatterRole {
            get { return this._MatterRole; }
            set { this._MatterRole = value; }
        }
        /// <summary>
        /// Stored on its own; it is not built from FirstName, MiddleName and LastName.
        /// </summary>
        public String DisplayName {
            get { return this._DisplayName; }
            set { this._DisplayName = value; }
        }
        public String FirstName {
            get { return this._FirstName; }
            set { this._FirstName = value; }
        }
        public String MiddleName {
            get { return this._MiddleName; }
            set { this._MiddleName = value; }
        }
        public String LastName {
            get { return this._LastName; }
            set { this._LastName = value; }
        }
        public String Title {
            get { return this._Title; }
            set { this._Title = value; }
        }
        public int SortOrder { get; set; }
        /// <summary>
        /// Both lists default to null, and RvIndividual.ApplyResult enumerates them directly, so
        /// they must be set before that call.
        /// </summary>
        public List<RjEmailAddress> EmailAddresses { get; set; }
        public List<RjPhoneNumber> PhoneNumbers { get; set; }
    }
}
