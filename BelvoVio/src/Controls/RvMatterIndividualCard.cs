/*
 * Shows one individual as a contact card. A header holds an icon, the matter role and the display
 * name, followed by a labelled row for the reference, each email, each phone number and each
 * address, and a thin separator at the end. The constructor sets up a two-column layout and
 * subscribes to changes of Individual. Each change clears the card and rebuilds every row from the
 * new value. Value labels carry tap recognizers that pass the tapped email, number or address text
 * to EmailCommand, PhoneCommand or AddressCommand. Those commands are read at tap time, so they
 * can be bound before or after the individual is set.
 */
using System; 
using System.Linq; 
using System.Windows.Input;
using Rg.Plugins.Popup.Extensions; 
using Rg.Plugins.Popup.Services; 
using BelvoVio.GraphQL.Client.Models.Party; 
using BelvoVio.GraphQL.Client.Models.Matter; 
using MelnoMex.Common.Client.Reactive;
using System.Reactive.Linq;
using MelnoMex.BelvoVio.Domain;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Controls
{
    /// <summary>
    /// The card is laid out as a grid: column 0 holds the type captions, column 1 holds the values,
    /// and row 0 is taken by the header.
    /// </summary>
    public class RvMatterIndividualCard : RvMatterPartyCard
    {
        #region | Properties |
        /// <summary>
        /// Setting this property triggers the rebuild in the constructor's reaction; a null value
        /// leaves the card empty apart from its layout definitions.
        /// </summary>
        public static readonly BindableProperty IndividualProperty = BindableProperty.Create<RvMatterIndividualCard, Individual>(p => p.Individual, default(Individual), BindingMode.OneWay);
        public Individual Individual
        {
            get { return (Individual)GetValue(IndividualProperty); }
            set
            {
                if (Equals(Individual, value)) return;
                SetValue(IndividualProperty, value);
                OnPropertyChanged(nameof(Individual));
            }
        }

        /// <summary>
        /// Runs with the tapped phone number string as its parameter, and only when CanExecute
        /// returns true for that string; with no command set, the tap does nothing.
        /// </summary>
        public static readonly BindableProperty PhoneCommandProperty = BindableProperty.Create<RvMatterIndividualCard, ICommand>(p => p.PhoneCommand, default(ICommand), BindingMode.OneWay);
        public ICommand PhoneCommand
        {
            get { return (ICommand)GetValue(PhoneCommandProperty); }
            set
            {
                if (Equals(PhoneCommand, value)) return;
                SetValue(PhoneCommandProperty, value);
                OnPropertyChanged(nameof(PhoneCommand));
            }
        }

        /// <summary>
        /// Receives the address's display text, not the address object; addresses whose text
        /// contains "PO Box" never reach it.
        /// </summary>
        public static readonly BindableProperty AddressCommandProperty = BindableProperty.Create<RvMatterIndividualCard, ICommand>(p => p.AddressCommand, default(ICommand), BindingMode.OneWay);
        public ICommand AddressCommand
        {
            get { return (ICommand)GetValue(AddressCommandProperty); }
            set
            {
                if (Equals(AddressCommand, value)) return;
                SetValue(AddressCommandProperty, value);
                OnPropertyChanged(nameof(AddressCommand));
            }
        }      

        /// <summary>
        /// Receives the tapped email address string, and runs only after CanExecute passes for that
        /// string.
        /// </summary>
        public static readonly BindableProperty EmailCommandProperty = BindableProperty.Create<RvMatterContactCard, ICommand>(p => p.EmailCommand, default(ICommand), BindingMode.OneWay);        
        public ICommand EmailCommand
        {
            get { return (ICommand)GetValue(EmailCommandProperty); }
            set
            {
                if (Equals(EmailCommand, value)) return;
                SetValue(EmailCommandProperty, value);
                OnPropertyChanged(nameof(EmailCommand));
            }
        }
        #endregion

        /// <summary>
        /// The layout definitions made here outlive every rebuild: the two columns are never
        /// removed, and the first row definition is the header row.
        /// </summary>
        public RvMatterIndividualCard()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Padding = 0;
            // The bottom margin of 10 keeps stacked cards apart; the separator row at the end of
            // the content sits inside this margin.
            Margin = new Thickness(0,0,0,10);

            // Auto width lets the caption column size to its widest caption, while the star column
            // takes the remaining width for the right-aligned values.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowSpacing = 0;
            ColumnSpacing = 5;            
            // This runs on the UI scheduler because it builds views and adds them to this grid.
            // The setter notifies twice (SetValue and OnPropertyChanged), so a repeat of the same
            // individual is skipped rather than built again.
            this.OnReaction(p => p.Individual, true, RxRvApp.UIScheduler).DistinctUntilChanged()
                .Do(current =>
                {
                    // Content built for a previous individual is removed; only the header row
                    // definition from the constructor is kept.
                    Children.Clear();
                    while (RowDefinitions.Count > 1)
                        RowDefinitions.RemoveAt(RowDefinitions.Count - 1);

                    // A null individual leaves the card cleared, with no header and no separator.
                    if (current == null)
                        return;

                    var header = new Grid();
                    // The header is a nested grid spanning both columns of row 0, so its icon and
                    // text columns don't depend on the caption column width below.
                    header.SetValue(Grid.ColumnSpanProperty, 2);
                    // The icon square is two default text lines tall plus 10. For example, a
                    // default size of 14 gives a 38 by 38 cell, which fits the role and name
                    // stacked beside it.
                    var iconHeight = (Device.GetNamedSize(NamedSize.Default, new Label()) * 2) + 10;

                    header.RowDefinitions.Add(new RowDefinition() { Height = iconHeight });
                    header.ColumnDefinitions.Add(new ColumnDefinition() { Width = iconHeight });
                    header.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                    header.Margin = new Thickness(0, 0, 0, 5);

                    var icon = new IconView
                    {
                        Foreground = AppConst.SelectedRed,
                        Source = "use_user.png"
                    };

                    var displayName = current.DisplayName;
                    // Role and reference come only from MatterIndividual; for any other Individual
                    // this is null and both are left out.
                    var matterIndividual = current as MatterIndividual;

                    // Role and name share column 1 of the header's single row. The role is pinned
                    // to the top and the name to the bottom, so they read as two lines. This label
                    // is added even when its text is null.
                    var role = new Label
                    {
                        Text = matterIndividual?.MatterRole,
                        VerticalTextAlignment = TextAlignment.Start,
                        TextColor = AppConst.SelectedRed
                    };
                    role.SetValue(Grid.ColumnProperty, 1);

                    // When there is no non-blank role, the name is centred instead, so it doesn't
                    // sit low beside an empty top half.
                    var lbl = new Label
                    {
                        Text = displayName,                        
                        VerticalTextAlignment = matterIndividual != null && !String.IsNullOrWhiteSpace(matterIndividual.MatterRole) ? TextAlignment.End : TextAlignment.Center
                    };
                    lbl.SetValue(Grid.ColumnProperty, 1);

                    header.Children.Add(icon);                    
                    header.Children.Add(role);
                    header.Children.Add(lbl);
                    Children.Add(header);

                    // Row 0 belongs to the header. Each later entry takes the next index and adds
                    // exactly one row definition, so indices and definitions stay in step. For
                    // example, a reference, one email and two phones fill rows 1 to 4, and the
                    // separator lands in row 5, giving six row definitions.
                    var rowCounter = 1;
                    
                    // A null, empty or whitespace reference gets no row at all.
                    if (matterIndividual != null && !String.IsNullOrWhiteSpace(matterIndividual.Reference))
                    {
                        RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                        var referenceLabel = new Label
                        {
                            Margin = new Thickness(10, 0, 0, 0),
                            Text = "Reference",
                            Style = AppConst.Light
                        };

                        referenceLabel.SetValue(Grid.RowProperty, rowCounter);

                        var referenceCompanyNameLabel = new Label
                        {
                            Margin = new Thickness(0, 0, 0, 5),
                            Text = matterIndividual.Reference,
                            Style = AppConst.Light,
                            TextColor = AppConst.SelectedRed,
                            HorizontalTextAlignment = TextAlignment.End
                        };

                        referenceCompanyNameLabel.SetValue(Grid.RowProperty, rowCounter);
                        referenceCompanyNameLabel.SetValue(Grid.ColumnProperty, 1);

                        rowCounter++;
                        Children.Add(referenceLabel);
                        Children.Add(referenceCompanyNameLabel);
                    }


                    if (current.EmailAddresses != null)
                    {
                        // An empty list adds no rows. The foreach variable is fresh on each
                        // iteration, so each tap handler below sends its own email address rather
                        // than the last one.
                        foreach (var email in current.EmailAddresses)
                        {
                            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                            // A blank type falls back to the caption "Email"; phones and addresses
                            // do the same with "Phone" and "Address".
                            var emailTypeLabel = new Label
                            {
                                Margin = new Thickness(10, 0, 0, 0),
                                Text = String.IsNullOrWhiteSpace(email.Type) ? "Email" : email.Type,
                                Style = AppConst.Light
                            };

                            emailTypeLabel.SetValue(Grid.RowProperty, rowCounter);

                            var emailAddressLabel = new Label
                            {
                                Margin = new Thickness(0, 0, 0, 5),
                                Text = email.Email,
                                Style = AppConst.Light,
                                TextColor = AppConst.SelectedRed,
                                HorizontalTextAlignment = TextAlignment.End
                            };

                            var emailAddressTap = new TapGestureRecognizer();                            
                            emailAddressTap.Tapped += (sender, e) =>
                            {
                                // EmailCommand is read when the tap happens, so the command bound
                                // at that moment is used, even if it was replaced after the rows
                                // were built.
                                if (EmailCommand != null && EmailCommand.CanExecute(email.Email))
                                    EmailCommand.Execute(email.Email);
                            };
                            emailAddressLabel.GestureRecognizers.Add(emailAddressTap);

                            emailAddressLabel.SetValue(Grid.RowProperty, rowCounter);
                            emailAddressLabel.SetValue(Grid.ColumnProperty, 1);

                            rowCounter++;
                            Children.Add(emailTypeLabel);
                            Children.Add(emailAddressLabel);
                        }
                    }

                    if (current.PhoneNumbers != null)
                    {
                        foreach (var number in current.PhoneNumbers)
                        {
                            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                            // Unlike email captions, phone and address captions also carry a
                            // bottom margin of 5.
                            var phoneTypeLabel = new Label
                            {
                                Margin = new Thickness(10, 0, 0, 5),
                                Text = String.IsNullOrWhiteSpace(number.Type) ? "Phone" : number.Type,
                                Style = AppConst.Light,
                            };

                            phoneTypeLabel.SetValue(Grid.RowProperty, rowCounter);

                            var phoneNumberLabel = new Label
                            {
                                Margin = new Thickness(0, 0, 0, 5),
                                Text = number.Number,
                                Style = AppConst.Light,
                                TextColor = AppConst.SelectedRed,
                                HorizontalTextAlignment = TextAlignment.End
                            };

                            var phoneNumberTap = new TapGestureRecognizer();

                            phoneNumberTap.Tapped += (sender, e) =>
                            {
                                // As with email, the current PhoneCommand is checked at tap time,
                                // and nothing runs if it is null or refuses the number.
                                if (PhoneCommand != null && PhoneCommand.CanExecute(number.Number))
                                    PhoneCommand.Execute(number.Number);
                            };
                            phoneNumberLabel.GestureRecognizers.Add(phoneNumberTap);

                            phoneNumberLabel.SetValue(Grid.RowProperty, rowCounter);
                            phoneNumberLabel.SetValue(Grid.ColumnProperty, 1);

                            rowCounter++;
                            Children.Add(phoneTypeLabel);
                            Children.Add(phoneNumberLabel);
                        }
                    }

                    if (current.Addresses != null)
                    {
                        foreach (var address in current.Addresses)
                        {                            
                            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                            var addressTypeLabel = new Label
                            {
                                Margin = new Thickness(10, 0, 0, 5),
                                Text = String.IsNullOrWhiteSpace(address.Type) ? "Address" : address.Type,
                                Style = AppConst.Light,
                            };

                            addressTypeLabel.SetValue(Grid.RowProperty, rowCounter);
                            
                            // The display text is read once and reused for the label, the colour
                            // choice and the command parameter, so all three always agree.
                            var addressText = address.Display;

                            // Text containing "PO Box" is shown black instead of the highlight red
                            // used for the other tappable values.
                            var addressLabel = new Label
                            {
                                Margin = new Thickness(0, 0, 0, 5),
                                Text = addressText,
                                Style = AppConst.Light,
                                TextColor = addressText.Contains("PO Box") ? Color.Black : AppConst.SelectedRed,
                                HorizontalTextAlignment = TextAlignment.End
                            };

                            var addressTap = new TapGestureRecognizer();
                            addressTap.Tapped += (sender, e) =>
                            {
                                // These addresses still have a recognizer, but the handler returns
                                // before AddressCommand is consulted, which matches their
                                // non-highlighted colour.
                                if (addressText.Contains("PO Box"))
                                    return;

                                if (AddressCommand != null && AddressCommand.CanExecute(addressText))
                                    AddressCommand.Execute(addressText);
                            };
                            addressLabel.GestureRecognizers.Add(addressTap);

                            addressLabel.SetValue(Grid.RowProperty, rowCounter);
                            addressLabel.SetValue(Grid.ColumnProperty, 1);

                            rowCounter++;
                            Children.Add(addressTypeLabel);
                            Children.Add(addressLabel);
                        }
                    }

                    //separator
                    RowDefinitions.Add(new RowDefinition() { Height = 1 });
                    var separator = new BoxView { BackgroundColor = AppConst.LightestGray };
                    // rowCounter already points one past the last content row, so the separator
                    // takes the new 1-unit row and spans both columns beneath all entries.
                    separator.SetValue(Grid.RowProperty, rowCounter);
                    separator.SetValue(Grid.ColumnSpanProperty, 2);
                    Children.Add(separator);
                })
                .Until();
        }

    }
}
