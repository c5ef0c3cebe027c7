/*
 * A Xamarin.Forms view that exposes a bindable command for choosing a contact, and a Show method
 * that hands off to whatever callback is stored in OnShow. Nothing in this class runs the command
 * or adds children, so both are left to whoever consumes the view. The nested class holds only a
 * phone string.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using BelvoVio.Features.Composition;
using MelnoMex.Common;
using MelnoMex.BelvoVio.Domain;

namespace BelvoVio.Controls
{
    public class RvContactList : View
    {
        public class RvPhoneContact
        {
            public string Phone { get; set; }
            public RvPhoneContact()
            {
            }
        }

        public static readonly BindableProperty ContactSelectedCommandProperty =
            BindableProperty.Create(
                nameof(ContactSelectedCommand), typeof(ICommand), typeof(RvContactList),
                default(ICommand),
                BindingMode.OneWay,
                null,
                null,
                null,
                null);


        public ICommand ContactSelectedCommand
        {
            get => (ICommand) GetValue(ContactSelectedCommandProperty);
            set
            {
                // Assigning the same command again (equal by Equals) skips both the store and the
                // extra change notification.
                if (Equals(ContactSelectedCommand, value)) return;
                SetValue(ContactSelectedCommandProperty, value);
                OnPropertyChanged(nameof(ContactSelectedCommand));
            }
        }


        /// <summary>
        /// This is a plain public field, not a bindable property, so it can't be bound from XAML
        /// and whoever assigns it decides what Show does.
        /// </summary>
        public Action OnShow;

        public void Show()
        {
            // When no callback is attached, Show quietly does nothing.
            OnShow?.Invoke();
        }

        public RvContactList()
        {
        }
    }
}
