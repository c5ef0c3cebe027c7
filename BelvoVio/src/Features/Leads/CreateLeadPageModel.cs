/*
 * Backs a form for entering a new lead: it holds the typed text fields and three pick lists, loads
 * the pick-list options when shown, and submits a lead built from the form. Show attaches two
 * handlers to the shared lead subscription, filtered by result type. Options results fill each
 * display list together with a paired list that carries ids. Create-lead results hide the loading
 * indicator, then either ask whether to assign the lead or show the returned error. The submit
 * command maps each chosen description back to its id through the paired list, calls SubmitLead
 * and then shows the loading indicator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Leads.CreateLead;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Lead;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using Xamarin.Forms;

namespace BelvoVio.Features.Leads
{
    public class CreateLeadPageModel : RxnViewModel
    {
        private string _firstName;
        private string _lastName;
        private string _email;
        private string _phone;
        private string _mobile;
        private string _office;
        private string _source;
        private string _sourceNotes;
        private string _organisation;
        private string _positionAtOrganisation;
        private string _natureOfEnquiry;
        private string _areaOfLaw;
        /// <summary>
        /// Set once in the constructor. The same id is sent with the submitted lead and handed to
        /// the assign page, so both refer to one lead.
        /// </summary>
        private Guid _leadId;
        private List<string> _locationList;
        private List<string> _sourceList;
        private List<string> _areaOfLawList;
        private List<GuidDescription> _sourceIdList;
        private List<GuidDescription> _areaOfLawIdList;
        private List<OfficeDescription> _locationIdList;
        private ICommand _submitLeadCommand;

        public string FirstName
        {
            get => _firstName;
            set
            {
                // The comparison ignores case, here and in every other string property. Changing
                // "smith" to "Smith" therefore returns early: the field keeps "smith" and no
                // change notification is raised.
                if (string.Equals(_firstName, value, StringComparison.OrdinalIgnoreCase)) return;
                _firstName = value;
                OnPropertyChanged(nameof(FirstName));
            }
        }

        public string LastName
        {
            get => _lastName;
            set
            {
                if (string.Equals(_lastName, value, StringComparison.OrdinalIgnoreCase)) return;
                _lastName = value;
                OnPropertyChanged(nameof(LastName));
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                if (string.Equals(_email, value, StringComparison.OrdinalIgnoreCase)) return;
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public string Phone
        {
            get => _phone;
            set
            {
                if (string.Equals(_phone, value, StringComparison.OrdinalIgnoreCase)) return;
                _phone = value;
                OnPropertyChanged(nameof(Phone));
            }
        }

        public string Mobile
        {
            get => _mobile;
            set
            {
                if (string.Equals(_mobile, value, StringComparison.OrdinalIgnoreCase)) return;
                _mobile = value;
                OnPropertyChanged(nameof(Mobile));
            }
        }

        public string Office
        {
            get => _office;
            set
            {
                if (string.Equals(_office, value, StringComparison.OrdinalIgnoreCase)) return;
                _office = value;
                OnPropertyChanged(nameof(Office));
            }
        }

        public string Source
        {
            get => _source;
            set
            {
                if (string.Equals(_source, value, StringComparison.OrdinalIgnoreCase)) return;
                _source = value;
                OnPropertyChanged(nameof(Source));
            }
        }

        public string SourceNotes
        {
            get => _sourceNotes;
            set
            {
                if (string.Equals(_sourceNotes, value, StringComparison.OrdinalIgnoreCase)) return;
                _sourceNotes = value;
                OnPropertyChanged(nameof(SourceNotes));
            }
        }

        public string Organisation
        {
            get => _organisation;
            set
            {
                if (string.Equals(_organisation, value, StringComparison.OrdinalIgnoreCase)) return;
                _organisation = value;
                OnPropertyChanged(nameof(Organisation));
            }
        }

        public string PositionAtOrganisation
        {
            get => _positionAtOrganisation;
            set
            {
                if (string.Equals(_positionAtOrganisation, value, StringComparison.OrdinalIgnoreCase)) return;
                _positionAtOrganisation = value;
                OnPropertyChanged(nameof(PositionAtOrganisation));
            }
        }

        public string NatureOfEnquiry
        {
            get => _natureOfEnquiry;
            set
            {
                if (string.Equals(_natureOfEnquiry, value, StringComparison.OrdinalIgnoreCase)) return;
                _natureOfEnquiry = value;
                OnPropertyChanged(nameof(NatureOfEnquiry));
            }
        }

        public string AreaOfLaw
        {
            get => _areaOfLaw;
            set
            {
                if (string.Equals(_areaOfLaw, value, StringComparison.OrdinalIgnoreCase)) return;
                _areaOfLaw = value;
                OnPropertyChanged(nameof(AreaOfLaw));
            }
        }

        public Guid LeadId
        {
            get => _leadId;
            set
            {
                // Guids compare by value, so assigning an equal Guid raises no notification.
                if (_leadId == value) return;
                _leadId = value;
                OnPropertyChanged(nameof(LeadId));
            }
        }

        public List<string> LocationList
        {
            get => _locationList;
            set
            {
                // For lists, Equals compares references. Assigning a new list with the same items
                // still notifies, while adding to the existing list in place does not.
                if (Equals(LocationList, value)) return;
                _locationList = value;
                OnPropertyChanged(nameof(LocationList));
            }
        }

        public List<string> SourceList
        {
            get => _sourceList;
            set
            {
                if (Equals(SourceList, value)) return;
                _sourceList = value;
                OnPropertyChanged(nameof(SourceList));
            }
        }

        public List<string> AreaOfLawList
        {
            get => _areaOfLawList;
            set
            {
                if (Equals(AreaOfLawList, value)) return;
                _areaOfLawList = value;
                OnPropertyChanged(nameof(AreaOfLawList));
            }
        }

        public List<GuidDescription> SourceIdList
        {
            get => _sourceIdList;
            set
            {
                if (Equals(SourceIdList, value)) return;
                _sourceIdList = value;
                OnPropertyChanged(nameof(SourceIdList));
            }
        }

        public List<GuidDescription> AreaOfLawIdList
        {
            get => _areaOfLawIdList;
            set
            {
                if (Equals(AreaOfLawIdList, value)) return;
                _areaOfLawIdList = value;
                OnPropertyChanged(nameof(AreaOfLawIdList));
            }
        }

        public List<OfficeDescription> LocationIdList
        {
            get => _locationIdList;
            set
            {
                if (Equals(LocationIdList, value)) return;
                _locationIdList = value;
                OnPropertyChanged(nameof(LocationIdList));
            }
        }

        /// <summary>
        /// The new modifier hides an inherited member with the same name. Code that reads
        /// SubmitLeadCommand through the base type gets the base member, not this one.
        /// </summary>
        public new ICommand SubmitLeadCommand
        {
            get => _submitLeadCommand;
            set
            {
                if (Equals(_submitLeadCommand, value)) return;
                _submitLeadCommand = value;
                OnPropertyChanged(nameof(SubmitLeadCommand));
            }
        }

        public CreateLeadPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            // A fresh id is made for each page model instance. Submitting more than once from the
            // same instance reuses this id.
            LeadId = Guid.NewGuid();
        }

        public override IDisposable Show()
        {
            var disp = new CompositeDisposable();


            // Only options results pass the type filter, so the as cast below is applied to a
            // value already known to be a LeadOptionsQuery.
            _app.Lead.LeadSubscription.Where(s => s is LeadOptionsQuery)
                .UpdateUIWith(s =>
                {
                    var data = s as LeadOptionsQuery;

                    // Each display list is projected from the same source list as its id list, so
                    // the two stay in the same order. The pickers show the text, and the id list
                    // is used later to map the chosen text back to an id.
                    LocationList = data.Firm.Offices.Office.Select(l => l.Description).ToList();
                    LocationIdList = data.Firm.Offices.Office;

                    SourceList = data.LeadOptions.LeadSources.Select(l => l.Description).ToList();
                    SourceIdList = data.LeadOptions.LeadSources;

                    AreaOfLawList = data.Lookup.AreaOfLaw.Select(l => l.Description).ToList();
                    AreaOfLawIdList = data.Lookup.AreaOfLaw;
                    

                }).Until(OnError).DisposedBy(disp);


            
            _app.Lead.LeadSubscription.Where(s => s is CreateLeadMutation).UpdateUIWith(
                s =>
                {
                    // The type filter guarantees this cast matches.
                    var mutation = s as CreateLeadMutation;

                    // Loading is turned off before the branch, so both the success and the error
                    // outcome clear the indicator that the submit command turned on.
                    _publish(new ToggleOffLoading());

                    // The prompt appears only when the returned error is null or whitespace; any
                    // error text is shown to the user instead.
                    if (mutation.CreateLead.Error.IsNullOrWhitespace())
                    {
                        // Push and Pop are ordinary method calls used as arguments. They are
                        // evaluated while the question is built, and their return values are what
                        // the question receives for the "Yes" and "No" answers. The LeadId passed
                        // is the id that was sent with the lead.
                        _publish(new UserQuestion("Lead Submitted", "Would you like to assign the lead?", "Yes", _nav.Push<AssignLeadPageModel, AssignLeadPageModel.Cfg>(
                            new AssignLeadPageModel.Cfg
                            {
                                LeadId = LeadId
                            }), "No", _nav.Pop()));

                        

                    }
                    else
                    {
                        // The error text from the server is shown to the user unchanged.
                        _publish(new UserError(mutation.CreateLead.Error));
                    }
                }).Until(OnError).DisposedBy(disp);



            // Both handlers above are attached before this request is made, so they are already
            // listening when its options result is emitted.
            _app.Lead.GetLeadData();

            

            // A new command is created and assigned on every Show, and the setter raises a change
            // notification for it.
            SubmitLeadCommand = new Command(
                _ =>
                {

                    // The chosen text is matched with ==, which is exact and case-sensitive,
                    // unlike the property setters. For example, a Source of "Referral" finds the
                    // entry whose Description is "Referral" and sends its GuidId as a string. When
                    // nothing has been chosen, null is sent.
                    var selectedSource = Source != null ? SourceIdList.FirstOrDefault(s => s.Description == Source).GuidId.ToString() : null;
                    var selectedAreaOfLaw = AreaOfLaw != null ? AreaOfLawIdList.FirstOrDefault(s => s.Description == AreaOfLaw).GuidId.ToString() : null;
                    // Offices use OfficeDescription, whose id property is GuidID rather than
                    // GuidId.
                    var selectedOffice = Office != null ? LocationIdList.FirstOrDefault(s => s.Description == Office).GuidID.ToString() : null;
                    

                    // DateTime.Today supplies the local date with a zero time part. LeadId is sent
                    // as a string so the created lead carries the id that the assign step uses.
                    _app.Lead.SubmitLead(FirstName, LastName, Email, DateTime.Today, Phone, Mobile, selectedSource, SourceNotes, Organisation, PositionAtOrganisation, NatureOfEnquiry, selectedAreaOfLaw, selectedOffice, LeadId.ToString());

                    // The indicator is turned on after SubmitLead is called. The create-lead
                    // handler turns it off when the mutation result arrives.
                    _publish(new ToggleIsLoading("Submitting Lead"));
                });

            
            // Both subscriptions are registered on disp through DisposedBy. Disposing the returned
            // object when the page is hidden detaches them, so they stop updating this model.
            return disp;
        }
    }
}
