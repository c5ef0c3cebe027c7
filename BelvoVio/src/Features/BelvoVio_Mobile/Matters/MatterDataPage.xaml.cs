/*
 * Code-behind for a page deriving from LoadOnAppearPage; its constructor only builds the UI
 * declared in the matching XAML.
 */
using System.Reactive.Subjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
  using Controls;

  public partial class MatterDataPage : LoadOnAppearPage
  {
    public MatterDataPage()
    {
      this.InitializeComponent();
    }
  }
}
