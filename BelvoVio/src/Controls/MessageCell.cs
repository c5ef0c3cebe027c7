/*
 * Shows one chat message in a list. MessageCell builds a two-row grid whose views bind by name to
 * MessageCellModel properties. Row 0 holds the author-and-date line and an optional star display;
 * row 1 holds the message bubble. MessageCellModel takes an IAggregateMessage and whether the
 * viewer is internal, and works out once, in its constructor, the text, date line, star count,
 * bubble colour and alignment. It raises no change notifications, so the cell shows the values set
 * at construction.
 */
using System;
using System.Linq;
using BelvoVio.GraphQL.Client.Models.Formatters;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class MessageCell : ViewCell
    {
        public MessageCell()
        {
            // The 180-degree rotation turns the whole cell upside down. A fixed LeftToRight flow
            // direction keeps the column order from mirroring under right-to-left settings.
            var grid = new Grid()
            {
                FlowDirection = FlowDirection.LeftToRight,
                Rotation = 180,
                Margin = new Thickness(15, 5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
            {
                new RowDefinition{Height = GridLength.Auto},
                new RowDefinition{Height = GridLength.Auto}
            },
                ColumnDefinitions =
            {
                new ColumnDefinition{Width = GridLength.Auto},
                new ColumnDefinition{Width = GridLength.Star},
                new ColumnDefinition{Width = GridLength.Auto}
            },
            };

            // Sits in the star-width middle column of row 0; column 0 has nothing placed in it
            // here.
            var dateLabel = new Label()
            {
                TextColor = AppConst.LabelGrey,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12
            };
            dateLabel.SetBinding(Label.TextProperty, "Date");
            dateLabel.SetValue(Grid.ColumnProperty, 1);

            // Sits in the last column and is hidden when the model's HasStars is false.
            var stars = new StarDisplay();
            stars.SetBinding(StarDisplay.ValueProperty, "NumStars");
            stars.SetBinding(StarDisplay.IsVisibleProperty, "HasStars");
            stars.SetValue(Grid.ColumnProperty, 2);

            // Spans all three columns of row 1. The bound IconAlignment replaces the
            // StartAndExpand set here, moving the bubble to either side.
            var messageLayout = new Frame()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = 0,
                HasShadow = false,
                Content = new Label()
                {
                    Margin = 10,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                }.Apply(x =>
                {
                    x.SetBinding(Label.TextProperty, "Comment");
                })
            }.Apply(x =>
            {
                x.SetValue(Grid.ColumnSpanProperty, 3);
                x.SetValue(Grid.RowProperty, 1);
                x.SetBinding(Frame.HorizontalOptionsProperty, "IconAlignment");
                x.SetBinding(Frame.BackgroundColorProperty, "MessageColor");
            });

            // These bindings are added after construction because the text colour and alignment
            // come from the model as well.
            messageLayout.Content.SetBinding(Label.TextColorProperty, "TextColor");
            dateLabel.SetBinding(Label.HorizontalTextAlignmentProperty, "TextAlignment");
            messageLayout.Content.SetBinding(Label.HorizontalTextAlignmentProperty, "TextAlignment");

            grid.Children.Add(dateLabel);
            grid.Children.Add(stars);
            grid.Children.Add(messageLayout);

            View = grid;
        }
    }

    public class MessageCellModel
    {
        public IAggregateMessage Message { get; set; }

        public bool ForMatter { get; set; }

        public string Date { get; set; }

        public string Comment { get; set; }

        public bool UserIsInternal { get; set; }

        public bool PublishedByInternal { get; set; }

        public bool Internal { get; set; }

        public Color MessageColor { get; set; }

        public Color TextColor
        {
            get
            {
                // Text is black only when the bubble colour equals #f5f5f5 exactly. Any other
                // colour, such as the blue #66b3ff, gives white text.
                return MessageColor == Color.FromHex("#f5f5f5") ? Color.Black : Color.White;
            }
        }

        public TextAlignment TextAlignment { get; set; }

        public LayoutOptions IconAlignment { get; set; }

        public int Column { get; set; }

        public int NumStars { get; set; }

        public bool HasStars { get; set; }

        public MessageCellModel(IAggregateMessage message, bool userIsInternal)
        {
            Message = message;
            ForMatter = message is MatterMessage;
            UserIsInternal = userIsInternal;

            var refMsg = message as PartyMessage;

            if (refMsg != null)
            {
                // Counts asterisk-separated parts minus one. For example, "a*b*c" splits into 3
                // parts, giving 2 stars, while a null reference, an empty string or text without
                // '*' gives 0.
                NumStars = (refMsg.Reference?.Split('*').Count() ?? 1) - 1;
                HasStars = NumStars > 0;
            }

            // Builds "Subject - Comment" when the subject has text, otherwise just the comment.
            Comment = "";

            if (!Message.Subject.IsNullOrWhitespace())
                Comment += Message.Subject + " - ";

            Comment += Message.Comment;

            if (ForMatter)
            {
                // Matter messages show a 12-hour time, while others show day, month and year. A
                // null date leaves nothing after the dash.
                Date = $"{Message.EnteredBy} - {message.Date?.ToString("hh:mm tt")}";

                var matterMessage = Message as MatterMessage;

                PublishedByInternal = matterMessage?.PublishedByInternal() ?? true;
                Internal = matterMessage?.IsInternal() ?? false;

                // A message is placed on the viewer's own side when viewer and publisher are both
                // internal or both not. It is then end-aligned and blue, and internal messages are
                // grey either way.
                if (UserIsInternal && PublishedByInternal)
                {
                    TextAlignment = TextAlignment.End;
                    IconAlignment = LayoutOptions.EndAndExpand;
                    Column = 2;
                    MessageColor = Internal ? AppConst.BackgroundGrey : Color.FromHex("#66b3ff");
                }
                else if (!UserIsInternal && !PublishedByInternal)
                {
                    TextAlignment = TextAlignment.End;
                    IconAlignment = LayoutOptions.EndAndExpand;
                    Column = 2;
                    MessageColor = Internal ? AppConst.BackgroundGrey : Color.FromHex("#66b3ff");
                }
                else
                {
                    // Messages from the other side are start-aligned in light grey #f5f5f5, or in
                    // BackgroundGrey when internal.
                    TextAlignment = TextAlignment.Start;
                    IconAlignment = LayoutOptions.Start;
                    Column = 0;
                    MessageColor = Internal ? AppConst.BackgroundGrey : Color.FromHex("#f5f5f5");
                }
            }
            else
            {
                // Non-matter messages are always start-aligned with the light grey bubble,
                // whatever the viewer.
                Date = $"{Message.EnteredBy} - {message.Date?.ToString("dd MMM yyyy")}";
                TextAlignment = TextAlignment.Start;
                IconAlignment = LayoutOptions.Start;
                Column = 0;
                MessageColor = Color.FromHex("#f5f5f5");
            }
        }
    }
}
