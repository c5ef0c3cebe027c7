/*
 * Code-behind whose constructor only loads the page's XAML-defined layout.
 */
using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Features.Timesheet.PhoneCallTimer
{
   public partial class PhoneCallTimerPage : RvContentPage
   {
      public PhoneCallTimerPage()
      {
         InitializeComponent();
      }
   }
}
