/*
 * Backs the contacts tab: selecting a contact publishes a ContactSelected action carrying that
 * contact's phone number, which the timer and tabbed page models listen for.
 */
using System;
using static BelvoVio.Controls.RvContactList;
using BelvoVio.Features.Navigation.Pages;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Timesheet.PhoneCallTimer
{
    public class SelectContactPageModel : RxnViewModel
    {
        /// <summary>
        /// Passes null for both base dependencies.
        /// </summary>
        public SelectContactPageModel() : base(null, null)
        {
            PageTitle = "Contacts";
            Icon = "use_user_user.png";
        }

        /// <summary>
        /// Wake does nothing here.
        /// </summary>
        public override void Wake()
        {
        }

        public override IDisposable Show()
        {
            // The command is rebuilt on every Show, so a binding to ContactSelectedCommand gets a
            // new instance each time the page appears.
            ContactSelectedCommand = _publish.OnExecute<RvPhoneContact, IAction>((RvPhoneContact selected) => new ContactSelected
            {
                    Phone = selected.Phone
                });

            return base.Show();
        }

        #region Commands

        private System.Windows.Input.ICommand contactSelectedCommand;

        public System.Windows.Input.ICommand ContactSelectedCommand
        {
            get => contactSelectedCommand;
            private set
            {
                if (Equals(contactSelectedCommand, value))
                {
                    return;
                }

                contactSelectedCommand = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Implements both IAction and IEvent: the command publishes it as an IAction, and the
        /// other models receive it through OnReactionTo.
        /// </summary>
        public class ContactSelected : IAction, IEvent
        {
            public string Phone { get; set; }
        }
    }
}
