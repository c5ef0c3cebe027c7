/*
 * Shows one individual's contact details as a two-column grid: a header with an icon, an optional
 * role and the name, then one row per email, phone number and address, and a thin separator at the
 * end. The whole layout is thrown away and rebuilt from the Individual value each time the
 * constructor's reaction fires. Each value label gets a tap handler that reads the matching
 * command property when it is tapped, not when the row is built, so commands may be assigned
 * before or after Individual. This class reads ShowName only during a rebuild.
 */
namespace BelvoVio.Controls
{
	using System;
	using System.Linq;
	using System.Reactive.Linq;
	using System.Windows.Input;
	using MelnoMex.Common.Client.Reactive;
	using MelnoMex.BelvoVio.Domain;
	using GraphQL.Client.Models.Matter;
	using GraphQL.Client.Models.Party;
	using Xamarin.Forms;

	public class RvMatterContactCard : RvMatterPartyCard
	{
		/// <summary>
		/// One-way bindable property that drives the layout. Bindings write through SetValue
		/// directly, so the equality check and the extra OnPropertyChanged in the setter apply only
		/// to assignments made in code.
		/// </summary>
		public static readonly BindableProperty IndividualProperty = BindableProperty.Create<RvMatterContactCard, Individual>(p => p.Individual, default(Individual), BindingMode.OneWay);
		public Individual Individual
		{
			get { return (Individual)GetValue(IndividualProperty); }
			set
			{
				if (Equals(Individual, value))
					return;

				SetValue(IndividualProperty, value);
				OnPropertyChanged(nameof(Individual));
			}
		}

		/// <summary>
		/// Runs with the tapped phone number string once CanExecute agrees for that string; while
		/// null, taps on phone numbers do nothing.
		/// </summary>
		public static readonly BindableProperty PhoneCommandProperty = BindableProperty.Create<RvMatterContactCard, ICommand>(p => p.PhoneCommand, default(ICommand), BindingMode.OneWay);
		public ICommand PhoneCommand
		{
			get { return (ICommand)GetValue(PhoneCommandProperty); }
			set
			{
				if (Equals(PhoneCommand, value))
					return;

				SetValue(PhoneCommandProperty, value);
				OnPropertyChanged(nameof(PhoneCommand));
			}
		}

		/// <summary>
		/// Runs with the address display text; it is never invoked for an address whose text
		/// contains "PO Box".
		/// </summary>
		public static readonly BindableProperty AddressCommandProperty = BindableProperty.Create<RvMatterContactCard, ICommand>(p => p.AddressCommand, default(ICommand), BindingMode.OneWay);
		public ICommand AddressCommand
		{
			get { return (ICommand)GetValue(AddressCommandProperty); }
			set
			{
				if (Equals(AddressCommand, value))
					return;

				SetValue(AddressCommandProperty, value);
				OnPropertyChanged(nameof(AddressCommand));
			}
		}

		/// <summary>
		/// Runs with the tapped email address string, under the same CanExecute check as the phone
		/// command.
		/// </summary>
		public static readonly BindableProperty EmailCommandProperty = BindableProperty.Create<RvMatterContactCard, ICommand>(p => p.EmailCommand, default(ICommand), BindingMode.OneWay);
		public ICommand EmailCommand
		{
			get { return (ICommand)GetValue(EmailCommandProperty); }
			set
			{
				if (Equals(EmailCommand, value))
					return;

				SetValue(EmailCommandProperty, value);
				OnPropertyChanged(nameof(EmailCommand));
			}
		}

		/// <summary>
		/// Defaults to true; when false, the header is built but not added to the grid, and row 0
		/// stays empty at Auto height.
		/// </summary>
		public static readonly BindableProperty ShowNameProperty = BindableProperty.Create<RvMatterContactCard, bool>(p => p.ShowName, true, BindingMode.OneWay);
		public bool ShowName
		{
			get { return (bool)GetValue(ShowNameProperty); }
			set
			{
				if (ShowName == value)
					return;

				SetValue(ShowNameProperty, value);
				OnPropertyChanged(nameof(ShowName));
			}
		}

		public RvMatterContactCard()
		{
			VerticalOptions = LayoutOptions.FillAndExpand;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			Padding = 0;
			Margin = new Thickness(0, 0, 0, 5);

			// Column 0 holds the auto-sized type labels and column 1 the values, which take the
			// remaining width.
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			// Row 0 is reserved for the header; the rebuild below starts its detail rows at 1.
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Vertical gaps come from the labels' margins, so rows have no spacing of their own.
			RowSpacing = 0;
			ColumnSpacing = 5;

			// The layout is built inside a reaction to Individual and scheduled on the UI
			// scheduler, because it adds rows and children to the visual tree. The setter notifies
			// twice (SetValue and OnPropertyChanged), so a repeat of the same individual is skipped.
			this.OnReaction(p => p.Individual, true, RxRvApp.UIScheduler).DistinctUntilChanged()
				.Do(current =>
				{
					// Row 0 is re-added after clearing, so the header row exists even when the
					// individual is null and the card is left empty.
					Children.Clear();
					RowDefinitions.Clear();
					RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

					if (current == null)
						return;

                    Grid innerGrid = new Grid();
                    // The header sits in row 0 and spans both outer columns.
                    innerGrid.SetValue(Grid.ColumnSpanProperty, 2);
                    // The size fits two stacked lines (role over name) plus padding, and it is
                    // used for both the row height and the icon column width, which makes the icon
                    // cell square; with a default size of 14 it is 14 * 2 + 10 = 38.
                    var fontHeight = Device.GetNamedSize(NamedSize.Default, new Label()) *2 + 10;
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = fontHeight });
                    innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = fontHeight });
                    innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
					innerGrid.Margin = new Thickness(0, 0, 0, 5);

					var icon = new IconView
					{
						Foreground = AppConst.SelectedRed,
                        Source = "use_user.png",
					};

					var name = current.DisplayName;
					// Only a MatterIndividual carries a role; for any other individual, or a blank
					// role, the header shows just the name.
					var role = (current as MatterIndividual)?.MatterRole;
					var roleLayout = new StackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.CenterAndExpand };
                    roleLayout.SetValue(Grid.ColumnProperty, 1);
					if (!role.IsNullOrWhitespace())
					{
						var roleLabel = new Label { Text = role ?? "", TextColor = AppConst.SelectedRed };
						roleLayout.Children.Add(roleLabel);
					}

					var nameLabel = new Label { Text = name };
					nameLabel.VerticalOptions = LayoutOptions.Center;
					nameLabel.VerticalTextAlignment = TextAlignment.Center;
					roleLayout.Children.Add(nameLabel);
					innerGrid.Children.Add(icon);
					innerGrid.Children.Add(roleLayout);
					if (ShowName)
						Children.Add(innerGrid);
					// One shared counter places emails first, then phone numbers, then addresses;
					// with two emails and one phone number they take rows 1, 2 and 3, and the
					// separator goes in row 4.
					var row = 1;

					if (current.EmailAddresses != null)
					{
						foreach (var email in current.EmailAddresses)
						{
							// Each entry adds its own Auto row before using the counter, so the
							// row count stays one ahead of the counter's starting value.
							RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
							var label = new Label
							{
								Margin = new Thickness(10, 0, 0, 0),
								Text = email.Type.IsNullOrWhitespace() ? "Email" : email.Type,
								Style = AppConst.Light,
							};
							label.SetValue(Grid.RowProperty, row);
							var value = new Label
							{
								Margin = new Thickness(0, 0, 0, 5),
								Text = email.Email,
								Style = AppConst.Light,
								TextColor = AppConst.SelectedRed,
								HorizontalTextAlignment = TextAlignment.End,
								HorizontalOptions = LayoutOptions.End,
							};;
							var emailTap = new TapGestureRecognizer();
							// The handler captures this iteration's email, so each value label
							// passes its own address to the command.
							emailTap.Tapped += (sender, e) =>
							{
								if (EmailCommand != null && EmailCommand.CanExecute(email.Email))
								{
									EmailCommand.Execute(email.Email);
								}
							};
							value.GestureRecognizers.Add(emailTap);
							value.SetValue(Grid.RowProperty, row);
							value.SetValue(Grid.ColumnProperty, 1);

							row++;
							Children.Add(label);
							Children.Add(value);
						}
					}
					if (current.PhoneNumbers != null)
					{
						foreach (var number in current.PhoneNumbers)
						{
							RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
							var label = new Label
							{
								Margin = new Thickness(10, 0, 0, 5),
								Text = number.Type.IsNullOrWhitespace() ? "Phone" : number.Type,
								Style = AppConst.Light,
							};
							label.SetValue(Grid.RowProperty, row);
							var value = new Label
							{
								Margin = new Thickness(0, 0, 0, 5),
								Text = number.Number,
								Style = AppConst.Light,
								TextColor = AppConst.SelectedRed,
								HorizontalTextAlignment = TextAlignment.End,
								HorizontalOptions = LayoutOptions.End,
							};;
							var phoneTap = new TapGestureRecognizer();
							phoneTap.Tapped += (sender, e) =>
							{
								if (PhoneCommand != null && PhoneCommand.CanExecute(number.Number))
								{
									PhoneCommand.Execute(number.Number);
								}							
							};
							value.GestureRecognizers.Add(phoneTap);
							value.SetValue(Grid.RowProperty, row);
							value.SetValue(Grid.ColumnProperty, 1);

							row++;
							Children.Add(label);
							Children.Add(value);
						}
					}
					if (current.Addresses != null)
					{
						foreach (var address in current.Addresses)
						{
							RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
							var label = new Label
							{
								Margin = new Thickness(10, 0, 0, 5),
								Text = address.Type.IsNullOrWhitespace() ? "Address" : address.Type,
								Style = AppConst.Light,
							};
							label.SetValue(Grid.RowProperty, row);
							// The display text is computed once and used for the label, its colour
							// and the tap check, so all three agree.
							var addressText = address.Display;
							var value = new Label
							{
								Margin = new Thickness(0, 0, 0, 5),
								Text = addressText,
								Style = AppConst.Light,
                                TextColor = addressText.Contains("PO Box") ? Color.Black : AppConst.SelectedRed,
								HorizontalTextAlignment = TextAlignment.End,
								HorizontalOptions = LayoutOptions.End,
							}; ;
							var addressTap = new TapGestureRecognizer();
							addressTap.Tapped += (sender, e) =>
							{
                                if (addressText.Contains("PO Box"))
                                    return;
                                if (AddressCommand != null && AddressCommand.CanExecute(addressText))
								{
									AddressCommand.Execute(addressText);
								}
							};
							value.GestureRecognizers.Add(addressTap);
							value.SetValue(Grid.RowProperty, row);
							value.SetValue(Grid.ColumnProperty, 1);

							row++;
							Children.Add(label);
							Children.Add(value);

						}
					}
					// After the loops the counter equals the index of this new row, which holds
					// the separator.
					RowDefinitions.Add(new RowDefinition { Height = 6 });

					// Inside the 6-unit row, the 5-unit top margin leaves about one unit of
					// coloured line across both columns.
					var lastLine = new BoxView
					{
						BackgroundColor = AppConst.LightestGray,
						Margin = new Thickness(0, 5, 0, 0)
					};
					lastLine.SetValue(Grid.RowProperty, row);
					lastLine.SetValue(Grid.ColumnSpanProperty, 2);
					Children.Add(lastLine);

				})
				.Until();
        }
	}
}
