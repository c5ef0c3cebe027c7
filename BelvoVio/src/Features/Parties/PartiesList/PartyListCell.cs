/*
 * Builds one list row in code as a grid with a 40-unit badge column and a star-sized text column,
 * split into two equal rows. The badge and initials span both rows and overlap in the first
 * column. The name sits at the bottom of the top row and the address at the top of the bottom row,
 * so the two lines meet at the middle. Bindings use string paths against the cell's
 * BindingContext.
 */
using BelvoVio.Controls;
using Xamarin.Forms;

namespace BelvoVio.Features.Parties.PartiesList
{
    /// <summary>
    /// Row for a PartyListCellModel: a round badge in the party's IconColor with its Initials,
    /// then the DisplayName above the DisplayAddress.
    /// </summary>
    public class PartyListCell : ViewCell
    {
        public PartyListCell()
        {
            // ViewCell.Height is used only when the list view has uneven rows enabled; otherwise
            // the list's RowHeight decides.
            Height = 70;

            var grid = new Grid
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 5),
                ColumnSpacing = 10
            };
            // A column width of 40 equals the badge's HeightRequest, which keeps the badge round.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // 40x40 with CornerRadius 20 makes the badge a full circle.
            var circle = new CustomBoxViewCircle
            {
                CornerRadius = new CornerRadius(20),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center
            };
            // Both BackgroundColor and Color follow IconColor, so the badge shows one colour
            // whichever of them the circle control paints.
            circle.SetBinding(BoxView.BackgroundColorProperty, "IconColor");
            circle.SetBinding(BoxView.ColorProperty, "IconColor");
            Grid.SetRowSpan(circle, 2);

            var initials = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };
            initials.SetBinding(Label.TextProperty, "Initials");
            Grid.SetRowSpan(initials, 2);

            var name = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.End
            };
            name.SetBinding(Label.TextProperty, "DisplayName");
            Grid.SetColumn(name, 1);

            var address = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = AppConst.BackgroundGrey,
                VerticalOptions = LayoutOptions.Start
            };
            address.SetBinding(Label.TextProperty, "DisplayAddress");
            Grid.SetColumn(address, 1);
            Grid.SetRow(address, 1);

            // Children added later draw on top, so the initials are added after the circle to stay
            // visible over it.
            grid.Children.Add(circle);
            grid.Children.Add(initials);
            grid.Children.Add(name);
            grid.Children.Add(address);
            View = grid;
        }
    }
}
