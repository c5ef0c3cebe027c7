/*
 * Content page built from XAML, with a public WakeTab hook.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.PhoneCallTimer
{
   public partial class SelectContactPage : ContentPage
   {
      public SelectContactPage()
      {
         InitializeComponent();
      }

      public void WakeTab()
      {
         // contactList is the named XAML element that InitializeComponent assigns.
         contactList.Show();
      }
   }
}
