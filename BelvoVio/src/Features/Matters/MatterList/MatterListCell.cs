/*
 * Builds one row of a matter list: MatterListCellModel wraps a MatterSummary and derives the row's
 * text, initials, colour and star icon from it, and MatterListCell lays out the views that bind to
 * those properties by name. The cell's binding context must therefore be a MatterListCellModel
 * whose Matter is set, since every derived getter reads Matter. An Id of -1 marks a placeholder
 * row that shows "No Default Matter" with blank type text, a grey icon and no star. When
 * AppConst.AppVersion.IsConnect() is true, rows show the title instead of the client, show only
 * the type line and hide the star.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Newtonsoft.Json;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.Controls;
using BelvoVio.Features.Composition;
using BelvoVio.Helpers;
using Xamarin.Forms;

namespace BelvoVio.Features.Matters.MatterList
{
    public class MatterListCellModel
    {
        public MatterSummary Matter { get; set; }

        public bool IsSelected { get; set; }
        /// <summary>
        /// Switches the type source from MatterCategory to PropertyLabel in TypeInitial,
        /// TitleAndType and IconColor.
        /// </summary>
        public bool IsInprotech { get; set; }

        public string FileNumber => Matter.FileNumber;

        public string Client
        {
            get
            {
                if (Matter.Id != -1)
                {
                    if (AppConst.AppVersion.IsConnect())
                        return Matter.Title;
                    
                    return Matter.Client;
                }
                return "No Default Matter";
            }
        }

        [JsonIgnore]
        public ICommand FavouriteCommand { get; set; }

        /// <summary>
        /// The favourite button binds this as its command parameter, so the command receives the
        /// whole row model. Left out of JSON, where it would loop back to the row.
        /// </summary>
        [JsonIgnore]
        public MatterListCellModel Self => this;

        /// <summary>
        /// Reads and writes straight through to Matter.IsVIP, so toggling it changes the wrapped
        /// summary itself.
        /// </summary>
        public bool IsFavourite { get => Matter.IsVIP; set => Matter.IsVIP = value; }

        /// <summary>
        /// False exactly when FavIcon is empty, that is for placeholder rows and in Connect builds,
        /// which hides the star image.
        /// </summary>
        public bool CanFav => FavIcon != "";

        public string FavIcon
        {
            get
            {
                if (Matter.Id == -1 || AppConst.AppVersion.IsConnect())
                    return "";

                if (IsFavourite)
                    return "nav_sha_star_fill.png";

                return "nav_sha_star.png";
            }
        }

        public string TypeInitial
        {
            get
            {
                if (Matter.Id == -1)
                    return "";

                // A null category falls back to "Default", giving "De"; an Inprotech row with a
                // null PropertyLabel yields a null split and so an empty result.
                var labelSplit = (Matter.MatterCategory ?? "Default").Split(' ');
                if (IsInprotech)
                    labelSplit = Matter.PropertyLabel?.Split(' ');

                // Strips every non-letter and drops words left empty. For example, "Real Estate"
                // gives "RE", "2nd Floor" gives "nF" and "& Co" gives "Co".
                var filtered = labelSplit?.Select(s =>
                    {
                        return Regex.Replace(s, "[^a-zA-Z]", "");
                    }).Where(s => !s.IsNullOrWhitespace())
                    .ToArray();

                if (filtered != null && filtered.Length > 1)
                    return "{0}{1}".FormatWith(filtered[0][0], filtered[1][0]);
                
                if (filtered == null || filtered.Length == 0)
                    return "";

                // A single one-letter word is returned as it is, such as "A", because there is no
                // second letter to take.
                if (filtered[0].Length < 2)
                    return filtered[0];
                
                return "{0}{1}".FormatWith(filtered[0][0], filtered[0][1]);
            }
        }

        public string TitleAndType
        {
            get
            {
                if (Matter.Id == -1)
                    return "";

                if (AppConst.AppVersion.IsConnect())
                {
                    if (IsInprotech)
                        return "{0}".FormatWith(Matter.PropertyLabel);

                    return "{0}".FormatWith(Matter.MatterCategory);
                }

                // The {1} | {0} order puts the type first: title "Smith v Jones" with category
                // "Litigation" gives "Litigation | Smith v Jones".
                if (IsInprotech)
                    return "{1} | {0}".FormatWith(Matter.Title, Matter.PropertyLabel);

                return "{1} | {0}".FormatWith(Matter.Title, Matter.MatterCategory);
            }
        }

        public Color IconColor
        {
            get
            {
                if (Matter.Id == -1)
                    return AppConst.BackgroundGrey;

                // The colour is picked by hashing the label modulo the palette length, so rows
                // with the same label share a colour; a null label hashes as 0 and takes the first
                // palette entry.
                if (IsInprotech)
                    return AppConst.MatterColors[Math.Abs(Matter.PropertyLabel?.CalculateHash() ?? 0) % AppConst.MatterColors.Length];

                return AppConst.MatterColors[Math.Abs(Matter.MatterCategory?.CalculateHash() ?? 0) % AppConst.MatterColors.Length];
            }
        }
    }
    public class MatterListCell : ViewCell
    {
        public MatterListCell()
        {
            Height = 70;
            var col = AppConst.SelectedRed;

            var Grid = new Grid
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 5),
                ColumnSpacing = 10
            };
            // Column 1 sizes to its content between two equal star columns, which take the
            // remaining width; leftStack sets no column, so it lands in column 0.
            Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Gives the single row room for two Small lines and one Micro line plus 15 of spacing,
            // matching the three labels stacked in column 1.
            var height = Device.GetNamedSize(NamedSize.Small, typeof(Label)) * 2 +
                         Device.GetNamedSize(NamedSize.Micro, typeof(Label)) + 15;

            Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
            // A fixed 40 by 40 cell in which the circle and the initials overlap; the corner
            // radius of 20 below is half that size, which rounds the box into a circle.
            var leftStack = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(40)},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = new GridLength(40)},
                },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            leftStack.SetValue(Grid.RowProperty, 0);

            var Circle = new CustomBoxViewCircle
            {
                CornerRadius = new CornerRadius(20)
            };
            Circle.SetBinding(BoxView.BackgroundColorProperty, "IconColor");
            Circle.SetBinding(BoxView.ColorProperty, "IconColor");

            var Image = new Label
            {
                FontSize = (Device.OS == TargetPlatform.Windows) ? 30 : Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };
            Image.SetBinding(Label.TextProperty, "TypeInitial");
            leftStack.Children.Add(Circle);
            leftStack.Children.Add(Image);

            // The three labels share column 1 of the single row and are kept apart only by their
            // Start, Center and End vertical options.
            var MatterLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = col,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,

                FontAttributes = FontAttributes.Bold
            };
            MatterLabel.SetValue(Grid.ColumnProperty, 1);
            MatterLabel.SetBinding(Label.TextProperty, "FileNumber");

            var ClientLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = new Thickness(0, 3, 0, 0),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            ClientLabel.SetValue(Grid.ColumnProperty, 1);
            ClientLabel.SetBinding(Label.TextProperty, "Client");
            var TitleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Margin = 0,
                BackgroundColor = Color.Transparent,
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = AppConst.BackgroundGrey
            };
            TitleLabel.SetBinding(Label.TextProperty, "TitleAndType");
            TitleLabel.SetValue(Grid.ColumnProperty, 1);

            // The star image is hidden through CanFav, while the button around it still sits in
            // column 2.
            var favImage = new Xamarin.Forms.Image();
            favImage.SetBinding(Xamarin.Forms.Image.SourceProperty, "FavIcon");
            favImage.SetBinding(VisualElement.IsVisibleProperty, "CanFav");
            var Fav = new AnimatedButton();
            Fav.SetBinding(AnimatedButton.CommandProperty, "FavouriteCommand");
            // Passes the whole row model, through Self, to FavouriteCommand.
            Fav.SetBinding(AnimatedButton.CommandParameterProperty, "Self");
            Fav.SetValue(Grid.ColumnProperty, 2);
            Fav.Content = favImage;



            // Children added later are drawn over earlier ones in the same cell, which matters
            // because the three labels overlap in one grid cell.
            Grid.Children.Add(leftStack);
            Grid.Children.Add(MatterLabel);
            Grid.Children.Add(ClientLabel);
            Grid.Children.Add(TitleLabel);
            Grid.Children.Add(Fav);
            View = Grid;
        }
    }
}
