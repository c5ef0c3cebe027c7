/*
 * Page code-behind that keeps UnitsEntry focused while the bound model's UnitsMode is true and
 * takes focus away otherwise.
 */
using System;
using System.Reactive.Linq;
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public partial class SelectTimePage : RvContentPage
    {
        public SelectTimePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The cast throws if BindingContext holds another type, so the model must be set
            // before the page appears.
            var vm = (SelectTimePageModel)BindingContext;
            
            // Handles the mode already set when the page appears, before the reaction handler
            // below is attached.
            if (vm.UnitsMode)
                UnitsEntry.Focus();

            vm.OnReaction(x => x.UnitsMode)
                .UpdateUIWith(items =>
                {
                    if (items == true)
                        UnitsEntry.Focus();
                    else
                    {
                        if (UnitsEntry.IsFocused)
                            UnitsEntry.Unfocus();
                    }
                })
                .Until();
                            
            base.OnAppearing();
        }
    }
}
