/*
 * Builds a contact card for an organisation as a two-column grid. It has an icon-and-title header,
 * then one caption/value row for a matter reference, each email, each phone number and each
 * address, then nested contact cards for related individuals. The whole layout is rebuilt on the
 * UI scheduler each time the Organisation property takes a new value. Email, phone and address
 * values are tappable and route to the matching command properties, which are read at tap time.
 * The nested contact cards instead receive the command values held at the moment of the rebuild.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Column 0 holds captions and column 1 holds right-aligned values, while the header and
    /// contacts sections span both. Rows below the header are appended by the rebuild set up in the
    /// constructor.
    /// </summary>
    public class RvMatterOrganisationCard : RvMatterPartyCard
    {
        /// <summary>
        /// Setting this drives the full rebuild of the card's children; a null value leaves the
        /// card empty.
        /// </summary>
        public static readonly BindableProperty OrganisationProperty = BindableProperty.Create<RvMatterOrganisationCard, Organisation>(p => p.Organisation, default(Organisation));

        public static readonly BindableProperty ContactsProperty = BindableProperty.Create<RvMatterOrganisationCard, List<RelatedIndividual>>(p => p.Contacts, default(List<RelatedIndividual>));

        /// <summary>
        /// Receives the tapped phone number string and is also handed to each nested contact card
        /// when the card is rebuilt.
        /// </summary>
        public static readonly BindableProperty PhoneCommandProperty = BindableProperty.Create<RvMatterOrganisationCard, ICommand>(p => p.PhoneCommand, default(ICommand));

        /// <summary>
        /// Receives the address display text; it is not invoked for addresses whose text contains
        /// "PO Box".
        /// </summary>
        public static readonly BindableProperty AddressCommandProperty = BindableProperty.Create<RvMatterOrganisationCard, ICommand>(p => p.AddressCommand, default(ICommand));

        public static readonly BindableProperty EmailCommandProperty = BindableProperty.Create<RvMatterContactCard, ICommand>(p => p.EmailCommand, default(ICommand));

        public Organisation Organisation
        {
            get => (Organisation)GetValue(OrganisationProperty);
            set
            {
                // Comparing with the current value means assigning the same organisation again
                // neither stores nor notifies, so no rebuild starts.
                if (Equals(Organisation, value))
                    return;
                SetValue(OrganisationProperty, value);
                OnPropertyChanged();
            }
        }

        public List<RelatedIndividual> Contacts
        {
            get => (List<RelatedIndividual>)GetValue(ContactsProperty);
            set
            {
                if (Equals(Contacts, value))
                    return;
                SetValue(ContactsProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// PhoneNumber
        /// </summary>
        public ICommand PhoneCommand
        {
            get => (ICommand)GetValue(PhoneCommandProperty);
            set
            {
                if (Equals(PhoneCommand, value))
                    return;
                SetValue(PhoneCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Physical
        /// </summary>
        public ICommand AddressCommand
        {
            get => (ICommand)GetValue(AddressCommandProperty);
            set
            {
                if (Equals(AddressCommand, value))
                    return;
                SetValue(AddressCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Email
        /// </summary>
        public ICommand EmailCommand
        {
            get => (ICommand)GetValue(EmailCommandProperty);
            set
            {
                if (Equals(EmailCommand, value))
                    return;
                SetValue(EmailCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Sets the fixed two-column layout and subscribes the rebuild. Row 0 is the header, and
        /// every row added later stacks below it.
        /// </summary>
        public RvMatterOrganisationCard()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            Padding = 0;
            Margin = new Thickness(0, 0, 0, 10);

            // The Auto column sizes to the widest caption, and the star column gives the values
            // the remaining width.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            // This header row is the one row definition the rebuild keeps when it clears old
            // content.
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            RowSpacing = 0;
            ColumnSpacing = 5;

            // Content built for a previous organisation is removed; only the header row
            // definition from the constructor is kept. The setter notifies twice (SetValue and
            // OnPropertyChanged), so a repeat of the same organisation is skipped.
            this.OnReaction(p => p.Organisation, true, RxRvApp.UIScheduler).DistinctUntilChanged()
            .Do(organisation => {
            Children.Clear();
            while (RowDefinitions.Count > 1)
                RowDefinitions.RemoveAt(RowDefinitions.Count - 1);

            // A null organisation leaves the card with no children and only the header row
            // definition.
            if (organisation == null)
return;

// The nested header grid spans both outer columns and has a square icon cell beside a title cell.
var header = new Grid() ;
header.SetValue( Grid.ColumnSpanProperty, 2);

// The square side is twice the default label font size plus 10, leaving room for role and name on
// two lines; for instance, a size of 14 gives 38.
var headerSize = Device.GetNamedSize (NamedSize.Default, (Label) new Label ()) * 2 + 10;
header.RowDefinitions.Add( new RowDefinition() { Height = headerSize} );
header.ColumnDefinitions.Add( new ColumnDefinition() { Width = headerSize} );
header.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
header.Margin = new Thickness(0, 0, 0, 5);

var image =
            new IconView() { Foreground = AppConst.SelectedRed, Source = "users_three_2.png" };

var title = organisation.LongName;
// Only a MatterOrganisation supplies a role and reference. For a plain Organisation the role label
// text is null and the reference and contacts sections are skipped.
var matterOrganisation = organisation as MatterOrganisation;
var roleLabel = new Label()
{
        Text = matterOrganisation?.MatterRole,
        VerticalTextAlignment = TextAlignment.Start,
        TextColor = AppConst.SelectedRed
};

roleLabel.SetValue(Grid.ColumnProperty, 1);
// The role and title share column 1 of the header. With a non-blank role, the title sits at the
// bottom under the role at the top; otherwise the title is centred alone.
var titleLabel = new Label()
{
        Text = title, VerticalTextAlignment = matterOrganisation != null && !matterOrganisation.MatterRole.IsNullOrWhitespace() ? TextAlignment.End : TextAlignment.Center
};
titleLabel.SetValue(Grid.ColumnProperty, 1);

header.Children.Add(image);
header.Children.Add(roleLabel);
header.Children.Add(titleLabel);
Children.Add(header);

// This is the next free outer row; each section appends a row definition and advances it by one.
// For example, a reference, two emails and one phone fill rows 1 to 4 and leave it at 5.
int rowOffset = 1;

// The reference row appears only for a matter organisation whose reference is not blank.
if (matterOrganisation != null && !matterOrganisation.Reference.IsNullOrWhitespace())
{
RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });


var captionLabel = new Label()
{
        Margin = new Thickness(10, 0, 0, 0),
        Text = "Reference",
        Style = AppConst.Light
};
captionLabel.SetValue(Grid.RowProperty, rowOffset);


var valueLabel = new Label()
{
        Margin = new Thickness(0, 0, 0, 5),
        Text = matterOrganisation.Reference,
        Style = AppConst.Light,
        TextColor = AppConst.SelectedRed,
        HorizontalTextAlignment = TextAlignment.End
};
valueLabel.SetValue(Grid.RowProperty, rowOffset);
valueLabel.SetValue(Grid.ColumnProperty, 1);
rowOffset++;



Children.Add(captionLabel);
Children.Add(valueLabel);

}

// A null collection is skipped and an empty one adds no rows.
if (organisation.EmailAddresses != null)
            {

              foreach (var email in organisation.EmailAddresses)
              {
                               RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                               var captionLabel = new Label()
                               {
                                       Margin = new Thickness(10, 0, 0, 0),
                                       Text = email.Type.IsNullOrWhitespace() ? "Email" : email.Type,
                                       Style = AppConst.Light
                               };
                               captionLabel.SetValue(Grid.RowProperty, rowOffset);

                               var valueTap = new TapGestureRecognizer();
                               // The handler reads EmailCommand when tapped, so a command assigned
                               // after the rebuild still takes effect. Nothing runs while it is
                               // null or CanExecute refuses the address.
                               valueTap.Tapped += (sender, e) =>
                               {
                                       if (EmailCommand != null && EmailCommand.CanExecute(email.Email))
                                                   EmailCommand.Execute(email.Email);
                               };

                               var valueLabel = new Label()
                               {
                                       Margin = new Thickness(0, 0, 0, 5),
                                       Text = email.Email,
                                       Style = AppConst.Light,
                                       TextColor = AppConst.SelectedRed,
                                       HorizontalTextAlignment = TextAlignment.End
                               };
valueLabel.GestureRecognizers.Add(valueTap);
                               valueLabel.SetValue(Grid.RowProperty, rowOffset);
                               valueLabel.SetValue(Grid.ColumnProperty, 1);
                               rowOffset++;



                               Children.Add(captionLabel);
                               Children.Add(valueLabel);

              }
            }

if (organisation.PhoneNumbers != null)
            {

              // Phone rows follow the same pattern as emails: the caption defaults to "Phone" and
              // taps go through PhoneCommand with the number.
              foreach (var number in organisation.PhoneNumbers)
              {

                              RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                              var captionLabel = new Label()
                              {
                                      Margin = new Thickness(10, 0, 0, 5),
                                      Text = number.Type.IsNullOrWhitespace() ? "Phone" : number.Type,
                                      Style = AppConst.Light
                              };
                              captionLabel.SetValue(Grid.RowProperty, rowOffset);

                              var valueTap = new TapGestureRecognizer();
                              valueTap.Tapped += (sender, e) =>
                              {
                                      if (PhoneCommand != null && PhoneCommand.CanExecute(number.Number))
                                                  PhoneCommand.Execute( number.Number);
                              };

                              var valueLabel = new Label()
                              {
                                      Margin = new Thickness(0, 0, 0, 5),
                                      Text = number.Number,
                                      Style = AppConst.Light,
                                      TextColor = AppConst.SelectedRed,
                                      HorizontalTextAlignment = TextAlignment.End
                              };
                              valueLabel.GestureRecognizers.Add(valueTap);
                              valueLabel.SetValue(Grid.RowProperty, rowOffset);
                              valueLabel.SetValue(Grid.ColumnProperty, 1);
                              rowOffset++;



                              Children.Add(captionLabel);
                              Children.Add(valueLabel);

              }
            }

if (organisation.Addresses != null)
            {

              foreach (var addr in organisation.Addresses)
              {

                               RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                               var captionLabel = new Label()
                               {
                                       Margin = new Thickness(10, 0, 0, 5),
                                       Text = addr.Type.IsNullOrWhitespace() ? "Address" : addr.Type,
                                       Style = AppConst.Light
                               };
                               captionLabel.SetValue(Grid.RowProperty, rowOffset);
                               // The display text is captured once and used for the label text,
                               // the PO Box test and the command argument.
                               var addressText = addr.Display;
                               var valueTap = new TapGestureRecognizer();
                               valueTap.Tapped += (sender, e) =>
                               {
                                       // Addresses containing "PO Box" are drawn in black and
                                       // ignore taps, so only the red ones reach AddressCommand.
                                       if(addressText.Contains("PO Box"))
                                       return;

                                       if (AddressCommand != null && AddressCommand.CanExecute(addressText))
                                                   AddressCommand.Execute(addressText);
                               };

                               var valueLabel = new Label()
                               {
                                       Margin = new Thickness(0, 0, 0, 5),
                                       Text = addressText,
                                       Style = AppConst.Light,
                                       TextColor = addressText.Contains("PO Box") ? Color.Black : AppConst.SelectedRed,
                                       HorizontalTextAlignment = TextAlignment.End
                               };
                               valueLabel.GestureRecognizers.Add(valueTap);
                               valueLabel.SetValue(Grid.RowProperty, rowOffset);
                               valueLabel.SetValue(Grid.ColumnProperty, 1);
                               rowOffset++;



                               Children.Add(captionLabel);
                               Children.Add(valueLabel);

              }
            }

                                      // Contacts are only shown for a matter organisation; for a
                                      // plain Organisation the rebuild ends here.
                                      if (matterOrganisation == null)
                                          return;
// Contact cards are stacked one per row in their own grid, with contactRow counting up from 0.
var contactsGrid = new Grid
{
    Padding = 0,
    Margin = 0
};

int contactRow = 0;

if (organisation.RelatedIndividuals != null)
                foreach (var individual in organisation.RelatedIndividuals)
                {
                    // The commands are copied as they stand now. Later changes to this card's
                    // command properties do not reach existing contact cards until the next
                    // rebuild.
                    var contactCard = new RvMatterContactCard
                    {
                        Individual = individual,
                        PhoneCommand = PhoneCommand,
                        EmailCommand = EmailCommand,
                        AddressCommand = AddressCommand
                    };
                    contactCard.SetValue(Grid.RowProperty, contactRow);
                    contactRow++;
                    contactsGrid.Children.Add(contactCard);
                }

// The heading and the contacts grid are added only when at least one related individual exists.
// Each takes its own outer row spanning both columns.
if (contactsGrid.Children.Count > 0)
                   {
                       var contactsHeading = new Label()
                       {
                           Margin = new Thickness(10, 0, 0, 5),
                           Text = "Contacts:",
                           Style = AppConst.Light
                       };
                       contactsHeading.SetValue(Grid.ColumnSpanProperty, 2);
                       contactsHeading.SetValue(Grid.RowProperty, rowOffset);
                       rowOffset++;
                       RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                       Children.Add(contactsHeading);

                       // The left indent of 20 sets the nested contact cards apart from the
                       // organisation's own rows.
                       contactsGrid.Margin = new Thickness(20, 0, 0, 0);
                       contactsGrid.SetValue(Grid.ColumnSpanProperty, 2);
                       contactsGrid.SetValue(Grid.RowProperty, rowOffset);
                       rowOffset++;
                       RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                       Children.Add(contactsGrid);
                   }

            })

            .Until();
        }

    }
}
