/*
 * Defines a partial page class, derived from RvScrollableTabbedPage, whose content comes from its
 * paired XAML, which is compiled at build time.
 */
namespace BelvoVio.Features.Connect {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ConnectMatterDetailsTabbedPage : BelvoVio.Controls.RvScrollableTabbedPage {
        
        public ConnectMatterDetailsTabbedPage() {
            // Builds the XAML-declared content; named elements stay null until this call returns.
            this.InitializeComponent();
        }
    }
}
