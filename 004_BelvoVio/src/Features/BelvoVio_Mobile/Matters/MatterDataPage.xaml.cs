using System.Reactive.Subjects;
using BelvoVio.Domain;
using BelvoVio.Helpers.Core.Extensions;
using BelvoVio.ViewModels.Mobile.Matters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
  using Controls;

  public partial class MatterDataPage : LoadOnAppearPage
  {
    public MatterDataPage()
    {
      // Loads the XAML cards; bindings expect PageTitle, Matter, Topics, OpenSummary and
      // IsLoading.
      this.InitializeComponent();
    }
  }
}
