/*
 * Lays out a two-column grid that lists date entries, one auto-height row per entry, with the bold
 * description on the left and the formatted date right-aligned on the right. A reaction on Dates,
 * delivered on the UI scheduler, clears and rebuilds every row and child each time a new array is
 * set. IsColored is read only during that rebuild, so changing it alone doesn't recolour rows
 * already shown. When colouring is on, the date text uses SelectedRed for past dates, ButtonOrange
 * for today and black for future or missing dates.
 */
using System;
using System.Reactive.Linq;
using BelvoVio.Features.Composition;
using BelvoVio.GraphQL.Client.Models.Matter;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class RvDatesDisplay : Grid
    {
        /// <summary>
        /// Defaults to null, so the grid stays empty until an array is assigned.
        /// </summary>
        public static readonly BindableProperty DatesProperty =
            BindableProperty.Create<RvDatesDisplay, MatterDateEntry[]>(
                p => p.Dates,
                default(MatterDateEntry[]),
                BindingMode.OneWay,
                null,
                null,
                null,
                null);

        public static readonly BindableProperty IsColoredProperty =
            BindableProperty.Create<RvDatesDisplay, bool>(
                p => p.IsColored,
                default(bool),
                BindingMode.OneWay,
                null,
                null,
                null,
                null);


        public MatterDateEntry[] Dates
        {
            get { return (MatterDateEntry[]) GetValue(DatesProperty); }
            set
            {
                // Arrays compare by reference, so a new array with identical contents still
                // triggers a rebuild. Reassigning the same array after changing it in place does
                // not.
                if (Equals(Dates, value)) return;
                SetValue(DatesProperty, value);
                OnPropertyChanged(nameof(Dates));
            }
        }

        public bool IsColored
        {
            get => (bool) GetValue(IsColoredProperty);
            set
            {
                if (IsColored == value) return;
                SetValue(IsColoredProperty, value);
                OnPropertyChanged(nameof(IsColored));
            }
        }

        public RvDatesDisplay()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            RowSpacing = 0;
            ColumnSpacing = 5;
            // Two star columns share the width equally; titles land in column 0 because they never
            // set a column.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            this.OnReaction(p => p.Dates, scheduler: RxRvApp.UIScheduler)
                .Do(current =>
                {
                    // A null array returns before clearing, so the rows from the previous array
                    // stay on screen. An empty array clears everything.
                    if (current == null) return;

                    RowDefinitions.Clear();
                    Children.Clear();

                    var rowIndex = 0;
                    foreach (var d in current)
                    {
                        // A completed date takes precedence, so finished entries show when they
                        // were done rather than when they were due.
                        var dueDate = d.CompletedDate ?? d.DueDate;

                        Color headerColor;

                        if (IsColored)
                        {
                            // A missing date compares as not equal to today, and null <= today is
                            // false, so it falls through to black.
                            if (dueDate?.Date != System.DateTime.Now.Date)
                            {
                                headerColor = dueDate?.Date <= System.DateTime.Now.Date
                                    ? AppConst.SelectedRed
                                    : Color.Black;
                            }
                            else
                            {
                                headerColor = AppConst.ButtonOrange;
                            }
                        }
                        else
                        {
                            headerColor = Color.Black;
                        }
                        
                        
                        RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        // The format gives a two-digit day, abbreviated month and four-digit year
                        // in the current culture. A missing date leaves the text null.
                        var dueDateText = new Label { Text = dueDate?.ToString("dd MMM yyyy") };
                        dueDateText.Margin = new Thickness(0, 0, 0, 5);
                        dueDateText.Style = AppConst.Light;
                        dueDateText.HorizontalTextAlignment = TextAlignment.End;
                        dueDateText.HorizontalOptions = LayoutOptions.End;
                        dueDateText.TextColor = headerColor;
                        dueDateText.SetValue(RowProperty, rowIndex);
                        dueDateText.SetValue(ColumnProperty, 1);

                        var title = new Label { FontAttributes = FontAttributes.Bold, Text = d.Description };
                        title.Margin = new Thickness(0, 0, 0, 5);
                        title.SetValue(RowProperty, rowIndex);

                        // Both labels share rowIndex, so each entry takes exactly one row and the
                        // next entry moves down.
                        Children.Add(title);
                        Children.Add(dueDateText);
                        rowIndex++;
                    }
                })
                .Until();
        }
    }
}
