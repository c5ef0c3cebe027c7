/*
 * Code-behind for a page whose content is defined entirely in XAML.
 */
using BelvoVio.Features.Navigation.Pages;
using System.Reactive;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Timesheet.Settings;

public partial class TimeRecordingSettingPage : RvContentPage
{
    public TimeRecordingSettingPage()
    {
        // Builds the XAML-declared elements; code using named elements must run after this call.
        InitializeComponent();
    }
}
