/*
 * Builds a list row showing a staff member's friendly name in a star-width column. A star image
 * sits in an auto-width column and is visible only while the bound IsSelected value is true.
 */
using BelvoVio.Features.Leads.CreateLead;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.TimesheetList
{
    public class UserCell : ViewCell
    {
        public UserCell()
        {
            // The name takes all remaining width; the image column is only as wide as the image.
            var layout = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Auto },
                }
            };

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, nameof(StaffDisplay.FriendlyName));
            nameLabel.SetValue(Grid.ColumnProperty, 0);

            // The image is loaded by file name, not as an embedded resource, unlike the alert icon
            // in TimesheetCell.
            var image = new Image()
            {
                Source = "nav_sha_star_fill.png"
            };
            image.SetBinding(VisualElement.IsVisibleProperty, nameof(StaffDisplay.IsSelected));
            image.SetValue(Grid.ColumnProperty, 1);

            layout.Children.Add(nameLabel);
            layout.Children.Add(image);

            View = layout;
        }
    }
}
