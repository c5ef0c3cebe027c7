/*
 * A StackLayout that turns a tap anywhere on it into a call to its bindable Tapped command,
 * through one tap gesture recognizer attached in the constructor.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio
{
    public class StackLayoutRow : StackLayout
    {
        #region Bindable Properties

        public static readonly BindableProperty TappedProperty =
            BindableProperty.Create<StackLayoutRow, ICommand>(p => p.Tapped, default(ICommand));

        public ICommand Tapped
        {
            get
            {
                return (ICommand)GetValue(TappedProperty);
            }
            set
            {
                if (object.Equals(Tapped, value)) return;
                SetValue(TappedProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion
        
        public StackLayoutRow()
        {            
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Command =
                new Command(o =>
                    {
                        // Tapped is read at tap time, so a command bound later is still used. A
                        // null command makes the tap do nothing, and the command always receives
                        // null.
                        Tapped?.Execute(null);
                    });            
                        
            this.GestureRecognizers.Add(tapGestureRecognizer);
        }
    }
}
