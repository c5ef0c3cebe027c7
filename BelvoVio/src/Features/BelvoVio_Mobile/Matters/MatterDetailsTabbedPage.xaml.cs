/*
 * Code-behind for a page deriving from RvScrollableTabbedPage; its constructor only loads the
 * layout declared in XAML.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
  using Controls;

  public partial class MatterDetailsTabbedPage : RvScrollableTabbedPage
  {
    public MatterDetailsTabbedPage()
    {
      this.InitializeComponent();
    }
  }
}
