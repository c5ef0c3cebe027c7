/*
 * Code-behind for a page derived from LoadOnAppearPage whose constructor only builds its XAML
 * layout.
 */
using Xamarin.Forms;
using BelvoVio.Controls;
using BelvoVio.Features.BelvoVio_Mobile;
using System.Reactive.Linq;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    public partial class MatterPartiesPage : LoadOnAppearPage
    {
        
        public MatterPartiesPage()
        {
            // Builds the controls declared in this page's XAML; without it the page shows nothing.
            InitializeComponent();
        }
        
    }
}
