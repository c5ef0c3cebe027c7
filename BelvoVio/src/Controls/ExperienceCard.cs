/*
 * Defines a Xamarin.Forms grid that lays out staff experience entries grouped by staff role, with
 * three columns for matter type, matter count and last-used date. Whenever the Experience property
 * gets a non-null list, a reaction running on the UI scheduler clears the grid and rebuilds its
 * rows and labels from scratch. Each role group takes a heading row, a column-header row, one row
 * per entry and a one-unit separator row, with a running row counter placing every child.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.GraphQL.Client.Models.Party;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BelvoVio.Controls
{
    public class ExperienceCard : Grid
    {
        /// <summary>
        /// Bindable backing store for Experience; it defaults to null and binds two-way unless a
        /// binding says otherwise.
        /// </summary>
        public static readonly BindableProperty ExperienceProperty =
            BindableProperty.Create<ExperienceCard, List<StaffExperience>>(
                p => p.Experience,
                (List<StaffExperience>) null,
                BindingMode.TwoWay
            );

        public List<StaffExperience> Experience
        {
            get => (List<StaffExperience>) GetValue(ExperienceProperty);
            set
            {
                // List does not override Equals, so this is a reference check: assigning the same
                // list instance again, even after changing its contents, sets nothing and triggers
                // no rebuild.
                if (Equals(Experience, value)) return;
                SetValue(ExperienceProperty, value);
                OnPropertyChanged();
            }
        }

        public ExperienceCard()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Padding = 0;
            Margin = new Thickness(0, 0, 0, 5);

            // Widths are in a 2:1:1 ratio, so the type column gets half of the width left after
            // the two 5-unit column gaps; for example, 410 wide gives 200, 100 and 100.
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)});
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
            RowSpacing = 0;
            ColumnSpacing = 5;

            // The rebuild changes Children and RowDefinitions, so it is scheduled on
            // RxRvApp.UIScheduler.
            this.OnReaction(p => p.Experience, true, RxRvApp.UIScheduler).Do(current =>
                {
                    // A null list leaves whatever the grid last showed in place.
                    if (current == null) return;
                    // Children and rows are both cleared so the rebuild starts again at row 0;
                    // otherwise the new rows would be appended after the old layout.
                    Children.Clear();
                    RowDefinitions.Clear();
                    // GroupBy keeps groups in the order their roles first appear in the list.
                    var grouped = current.GroupBy(s => s.StaffRole);

                    var rowCounter = 0;
                    foreach (var exp in grouped)
                    {
                        RowDefinitions.Add(new RowDefinition
                            {Height = GridLength.Auto}); // Heading, Exp-header, exp-content, separator-row
                        RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});

                        var roleHeading = new Label {Text = exp.Key, TextColor = AppConst.SelectedRed};
                        roleHeading.SetValue(Grid.ColumnSpanProperty, 3);
                        // Post-increment puts the heading on the current row, then moves the
                        // counter to the column-header row.
                        roleHeading.SetValue(Grid.RowProperty, rowCounter++);

                        var typeHeading = new Label {Text = "Type", Style = AppConst.Bold, FontSize = 12};
                        typeHeading.SetValue(Grid.ColumnProperty, 0);
                        typeHeading.SetValue(Grid.RowProperty, rowCounter);

                        var mattersHeading = new Label
                            {Text = "Matters", Style = AppConst.Bold, HorizontalTextAlignment = TextAlignment.Center, FontSize = 12};
                        mattersHeading.SetValue(Grid.ColumnProperty, 1);
                        mattersHeading.SetValue(Grid.RowProperty, rowCounter);

                        var dateHeading = new Label
                            {Text = "Last Used", Style = AppConst.Bold, HorizontalTextAlignment = TextAlignment.End, FontSize = 12};
                        dateHeading.SetValue(Grid.ColumnProperty, 2);
                        dateHeading.SetValue(Grid.RowProperty, rowCounter++);


                        this.Children.Add(roleHeading);
                        this.Children.Add(typeHeading);
                        this.Children.Add(mattersHeading);
                        this.Children.Add(dateHeading);

                        // A group with two entries uses five rows in all: heading, headers, two
                        // entry rows and the separator.
                        foreach (var expItem in exp)
                        {
                            RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});

                            // No column is set here, so this label falls in column 0 by default.
                            var expType = new Label {Text = expItem.MatterType, FontSize = 12};
                            expType.SetValue(Grid.RowProperty, rowCounter);
                            var matterCount = new Label
                                {Text = expItem.MatterCount.ToString(), Style = AppConst.Light, HorizontalTextAlignment = TextAlignment.Center, FontSize = 12};
                            matterCount.SetValue(Grid.ColumnProperty, 1);
                            matterCount.SetValue(Grid.RowProperty, rowCounter);

                            var dateCount = new Label
                                {Text = expItem.RecentExperienceDate.ToString("dd-MMM-yy"), Style = AppConst.Light, HorizontalTextAlignment = TextAlignment.End, FontSize = 12};
                            dateCount.SetValue(Grid.ColumnProperty, 2);
                            // Only the last label of the entry advances the counter, so all three
                            // labels share one row.
                            dateCount.SetValue(Grid.RowProperty, rowCounter++);

                            this.Children.Add(expType);
                            this.Children.Add(matterCount);
                            this.Children.Add(dateCount);

                        }
                        // A fixed height of 1 makes the separator a thin line, and the column span
                        // of 3 stretches it across the full width.
                        RowDefinitions.Add(new RowDefinition {Height = 1});
                        var boxView = new BoxView {BackgroundColor = AppConst.LightestGray};
                        boxView.SetValue(Grid.RowProperty, rowCounter++);
                        boxView.SetValue(Grid.ColumnSpanProperty, 3);

                        this.Children.Add(boxView);
                    }
                }).Until();
        }
    }
}
