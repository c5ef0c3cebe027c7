/*
 * Builds a list page over an enum selection page model. The page title, row items and selected
 * item are all bound from the binding context. Each row shows the item's check-mark text before
 * its title. Choosing a row passes the selected item to the model's SelectedCommand. A
 * DisposableAction that unhooks that handler is tied to the page through DisposedBy.
 */
using System;
using MelnoMex.Core;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;


namespace BelvoVio.Controls
{
    public class RvEnumSelectionPage : RvContentPage
    {
        public RvEnumSelectionPage()
        {
            var mainList = new ListView ();

            this.SetBinding(TitleProperty, nameof(RvEnumSelectionPageModel.PageTitle));
            mainList.StyleId = "EnumSelectionPage";
            mainList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(RvEnumSelectionPageModel.Items));
            // The selected row is bound as well as forwarded through the ItemSelected handler
            // below, so both paths see the same EnumItem.
            mainList.SetBinding(ListView.SelectedItemProperty, nameof(RvEnumSelectionPageModel.SelectedItem));

            mainList.ItemTemplate = new DataTemplate (() => 
            {
                var stackLayout = new StackLayout{ Padding = 10, Orientation = StackOrientation.Horizontal };
                var leftCheckLabel = new Label();
                // Despite its name, this label shows the item title and is added second, so the
                // title appears on the right.
                leftCheckLabel.SetBinding(Label.TextProperty, nameof(RvEnumSelectionPageModel.EnumItem.Title));
                
                var rightCheckLabel = new Label();
                // Shows the check-mark string, which is " ✔ " on the default item and blanks on
                // the rest; it is added first so the mark sits left of the title.
                rightCheckLabel.SetBinding(Label.TextProperty, nameof(RvEnumSelectionPageModel.EnumItem.SelectedItem));
                stackLayout.Children.Add(rightCheckLabel);
                stackLayout.Children.Add(leftCheckLabel);
                return new ViewCell {View = stackLayout};
            });
            mainList.ItemSelected += RunSelectCommand;

            new DisposableAction(() => mainList.ItemSelected -= RunSelectCommand).DisposedBy(this);
            
            Content = mainList;

        }
        
        /// <summary>
        /// Hands the ListView's selected EnumItem to the command that the model creates in Show.
        /// </summary>
        private void RunSelectCommand(object sender, SelectedItemChangedEventArgs e)
        {
            (BindingContext as RvEnumSelectionPageModel).SelectedCommand.Execute(((ListView)sender).SelectedItem);
        }
    }
}
