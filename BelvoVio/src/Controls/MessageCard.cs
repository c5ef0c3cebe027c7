/*
 * A Grid that renders one message as a card: an initials circle, the author name, a timestamp and
 * a shaded body frame. Setting Message starts ShowMessage through the reactive subscription made
 * in the constructor, and ShowMessage rebuilds all the children. Row 0, which is 40 high, holds
 * the avatar, name and date, and row 1 holds the body across all three columns. Matter messages
 * not published internally are laid out on the right side. Internal matter messages show an
 * "Internal" badge when ForMatter is true.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Xamarin.Forms;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.GraphQL.Client.Models.Formatters;
using BelvoVio.GraphQL.Client.Models.Matter;

namespace BelvoVio.Controls
{
    public class MessageCard : Grid
    {
        public static readonly BindableProperty MessageProperty = BindableProperty.Create<MessageCard, IAggregateMessage>(p => p.Message, null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Defaults to true, so the "Internal" badge shows unless a binding turns it off.
        /// </summary>
        public static readonly BindableProperty ForMatterProperty = BindableProperty.Create<MessageCard, bool>(p => p.ForMatter, true, defaultBindingMode: BindingMode.TwoWay);

        public IAggregateMessage Message
        {
            get { return (IAggregateMessage)GetValue(MessageProperty); }
            set
            {
                // Skips equal values, so setting the same message again does not rebuild the card.
                if (Equals(Message, value))
                    return;
                SetValue(MessageProperty, value);
                OnPropertyChanged();
            }
        }

        public bool ForMatter
        {
            get { return (bool) GetValue(ForMatterProperty); }
            set
            {
                if (ForMatter == value)
                    return;
                SetValue(ForMatterProperty, value);
                OnPropertyChanged();
            }
        }

        public MessageCard()
        {
            Margin = new Thickness(15, 15);
            VerticalOptions = LayoutOptions.CenterAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            // The fixed 40 height matches the 40 by 40 avatar cell. The outer Auto columns hold
            // the avatar on either side, or the badge on the right, and the Star column takes the
            // name and date.
            RowDefinitions.Add(new RowDefinition() { Height = 40 });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            // Each new Message value is handed to ShowMessage on the UI scheduler, since ShowMessage creates and
            // adds views.
            this.OnReaction(p => p.Message, false, RxRvApp.UIScheduler)
                .Do(ShowMessage)
                .Until();
        }

        /// <summary>
        /// Adds the views for one message. Each non-null value replaces the views of the previous
        /// message.
        /// </summary>
        void ShowMessage(IAggregateMessage current)
        {
            if (current == null)
                return;

            // Without clearing, each new message would stack its views on top of the old ones.
            Children.Clear();

            var initialsHolder = new Grid();
            initialsHolder.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(40) });
            initialsHolder.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40) });
            initialsHolder.HorizontalOptions = LayoutOptions.Center;
            initialsHolder.VerticalOptions = LayoutOptions.Center;
            // A corner radius of half the 40-unit cell makes the box render as a circle.
            var circle = new RvBoxView()
            {
                CornerRadius = 20,
                Color = AppConst.LightestGray,
                BackgroundColor = AppConst.LightestGray
            };

            var initials = "";
            // "Mr John Smith-Jones" splits into Mr, John, Smith and Jones. Dropping Mr leaves
            // "JSJ", which is cut to "JS" below. Words starting in lower case are skipped, so
            // "Anna van Berg" gives "AB". Removing empty strings, which double separators produce,
            // keeps s[0] from throwing.
            if (current.EnteredBy != null)
                current.EnteredBy.Split(' ', '/', '-').Where(s =>
                {
                    if (s == "Mr" || s == "Ms" || s == "Mrs" || s == "")
                        return false;
                    return true;
                })
                .Select(s => Char.IsLower(s[0]) ? ' ' : s[0])
                .Where(s => s != ' ')
                .ForEach(s => initials += s);

            if (initials.Length > 2)
            {
                initials = initials.Substring(0, 2);
            }
            var enteredByInitials = new Label()
            {
                FontSize = Device.OS == TargetPlatform.Windows ? 30 : Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = initials
            };
            initialsHolder.Children.Add(circle);
            initialsHolder.Children.Add(enteredByInitials);

            var enteredBy = new Label()
            {
                Text = current.EnteredBy,
                FontSize = 16,
                TextColor = AppConst.LabelGrey,
                Style = AppConst.Bold,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Start

            };
            // The name and date share column 1 of row 0. The name is aligned to the top and the
            // date to the bottom, so they stack inside the 40-unit row.
            enteredBy.SetValue(Grid.ColumnProperty, 1);

            // Produces a day, abbreviated month, year and a 12-hour time with AM/PM, formatted by
            // the current culture. A null Date leaves the label empty.
            var date = current.Date?.ToString("dd MMM yyyy, hh:mm tt");
            var dateLabel = new Label()
            {
                Text = date,
                TextColor = AppConst.LabelGrey,
                VerticalTextAlignment = TextAlignment.End,
                FontSize = 12
            };
            dateLabel.SetValue(Grid.ColumnProperty, 1);
            var mainMessageTemplate = new Frame()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = 0,
                HasShadow = false,
                BackgroundColor = Color.FromRgb(0xF5, 0xF5, 0xF5)
            };

            string message = "";
            // Subject "Invoice" with comment "Paid" reads "Invoice - Paid". A blank subject shows
            // only the comment.
            if (!current.Subject.IsNullOrWhitespace())
            {
                message += current.Subject + " - ";
            }
            var messageView = new Label()
            {
                Margin = 10,
                Text = message + current.Comment,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };


            mainMessageTemplate.SetValue(Grid.ColumnSpanProperty, 3);
            mainMessageTemplate.SetValue(Grid.RowProperty, 1);
            var currentIMatterMessages = current as MatterMessage;
            // A message that is not a MatterMessage falls back to true through ??, so it stays on
            // the left. Only a matter message whose PublishedByInternal is false is moved right.
            if (!(currentIMatterMessages?.PublishedByInternal() ?? true))
            {
                // Moves the avatar to the right column and right-aligns the name, date and body.
                initialsHolder.SetValue(Grid.ColumnProperty, 2);
                mainMessageTemplate.HorizontalOptions = LayoutOptions.EndAndExpand;
                enteredBy.HorizontalTextAlignment = TextAlignment.End;
                dateLabel.HorizontalTextAlignment = TextAlignment.End;
                messageView.HorizontalTextAlignment = TextAlignment.End;
            }
            else if (currentIMatterMessages != null && currentIMatterMessages.IsInternal() && ForMatter)
            {
                var internalLabelHolder = new Grid();
                internalLabelHolder.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                var internalLabelFrame = new Frame() { HasShadow = false, BackgroundColor = AppConst.BackgroundGrey, Padding = 0 };
                internalLabelFrame.Content = new Label() { Text = "Internal", Margin = 5, VerticalTextAlignment = TextAlignment.Start, FontSize = 14, TextColor = Color.White };
                internalLabelHolder.Children.Add(internalLabelFrame);
                // The badge sits in the right column of row 0, where the avatar would go in the
                // mirrored layout.
                internalLabelHolder.SetValue(Grid.ColumnProperty, 2);
                Children.Add(internalLabelHolder);
            }            

            mainMessageTemplate.Content = messageView;
            // The avatar, name and date have no row set, so they land in row 0. The avatar stays
            // in column 0 unless it was moved above.
            Children.Add(initialsHolder);
            Children.Add(enteredBy);
            Children.Add(dateLabel);
            Children.Add(mainMessageTemplate);
        }
    }
}
