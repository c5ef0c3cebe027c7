/*
 * Mutable record of one matter's header data, including its file number, title, description,
 * category, type, status, location, flags and property details, along with a financial summary, a
 * timeline of RjDate entries, its staff and its client relationships. Scalar members are explicit
 * properties over private backing fields, while the four child members are auto-implemented.
 */
using System;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjMatterDetails {
        String _FileNumber;
        String _Title;
        String _Description;
        String _MatterCategory;
        String _MatterType;
        String _Status;
        String _FileLocation;
        /// <summary>
        /// Non-nullable, so an unset LastUpdate reads as DateTime.MinValue rather than null.
        /// </summary>
        DateTime _LastUpdate;
        Boolean _InProgress;
        Boolean _IsVIP;
        String _State;
        /// <summary>
        /// Three-valued: null is a separate state from both true and false.
        /// </summary>
        bool? _FIRBStatus;
        String _Stage;
        String _Family;
        String _Property;
        String _PropertyLabel;
        String _Country;
        public int ID { get; set; }
        public String FileNumber {
            get { return this._FileNumber; }
            set { this._FileNumber = value; }
        }
        public String Title {
            get { return this._Title; }
            set { this._Title = value; }
        }
        public String Description {
            get { return this._Description; }
            set { this._Description = value; }
        }
        public String MatterCategory {
            get { return this._MatterCategory; }
            set { this._MatterCategory = value; }
        }
        public String MatterType {
            get { return this._MatterType; }
            set { this._MatterType = value; }
        }
        public String Status {
            get { return this._Status; }
            set { this._Status = value; }
        }
        public String FileLocation {
            get { return this._FileLocation; }
            set { this._FileLocation = value; }
        }
        public DateTime LastUpdate {
            get { return this._LastUpdate; }
            set { this._LastUpdate = value; }
        }
        public Boolean InProgress {
            get { return this._InProgress; }
            set { this._InProgress = value; }
        }
        public Boolean IsVIP {
            get { return this._IsVIP; }
            set { this._IsVIP = value; }
        }
        public String State {
            get { return this._State; }
            set { this._State = value; }
        }
        public bool? FIRBStatus {
            get { return this._FIRBStatus; }
            set { this._FIRBStatus = value; }
        }
        public String Stage {
            get { return this._Stage; }
            set { this._Stage = value; }
        }
        public String Family {
            get { return this._Family; }
            set { this._Family = value; }
        }
        public String Property {
            get { return this._Property; }
            set { this._Property = value; }
        }
        public String PropertyLabel {
            get { return this._PropertyLabel; }
            set { this._PropertyLabel = value; }
        }
        public String Country {
            get { return this._Country; }
            set { this._Country = value; }
        }
        public RvMatterFinancial MatterFinancial { get; set; }
        /// <summary>
        /// None of the child lists is created here, so each one is null until assigned; callers
        /// must check before iterating.
        /// </summary>
        public List<RjDate> TimeLine { get; set; }
        public List<RjStaff> Staff { get; set; }
        public List<RjClientRelationship> Clients { get; set; }
        /// <summary>
        /// The empty constructor leaves every string, list and MatterFinancial null, both Boolean
        /// flags false, FIRBStatus null and LastUpdate at its default.
        /// </summary>
        public RjMatterDetails() {
            
        }
    }
}
