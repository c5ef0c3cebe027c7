/*
 * Settings page that only loads its XAML layout.
 */
namespace BelvoVio.Features.Settings
{
    using BelvoVio.Features.Navigation.Pages;

    public partial class SettingsPage : RvContentPage
    {
        public SettingsPage()
        {
            // XAML-named controls are null until this runs.
            this.InitializeComponent();
        }
    }
}
