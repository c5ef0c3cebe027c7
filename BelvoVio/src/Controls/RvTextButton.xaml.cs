/*
 * Reusable view around a Button, wired up in the constructor after the XAML layout is loaded.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RvTextButton : ContentView
    {
        public RvTextButton()
        {
            InitializeComponent();

            // Bindings in the button's XAML resolve against this control rather than the inherited
            // context.
            Button.BindingContext = this;

            Button.Clicked += BtnOnClicked;
        }
    }
}
