/*
 * Builds a contact card for a firm: a name heading and up to four tappable buttons for email,
 * call, directions and website, each shown only when the matching FirmContact field is non-null.
 * Whenever FirmContact changes, a reaction in the constructor rebuilds the children on the UI
 * scheduler, laying buttons two to a row in nested grids. Email and calls go through the string
 * extensions in BrowserExtensions, directions go to AddressCommand with the address string, and
 * websites open in the browser. Tap handlers capture the values of the contact they were built
 * for.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.GraphQL.Client.Models.Firm;
using Xamarin.Forms;

namespace BelvoVio.Controls {
	/// <summary>
	/// Xamarin.Forms implementation of the FirmContactCard
	/// </summary>
	public class FirmContactCard : Grid {
		/// <summary>
		/// Backing store for the FirmContact property
		/// </summary>
		public static readonly BindableProperty FirmContactProperty = BindableProperty.Create<FirmContactCard,FirmContact>(p => p.FirmContact, default(FirmContact), BindingMode.TwoWay);

		/// <summary>
		/// Gets or sets the firm contact.
		/// </summary>
		public FirmContact FirmContact {
			get { return (FirmContact)GetValue(FirmContactProperty); }
			set {
				// Equal values return early, so assigning the same contact again issues no
				// SetValue or change notification.
				if(Equals(FirmContact,value)) {
					return;
				}
				SetValue(FirmContactProperty, value);
				OnPropertyChanged("FirmContact");
			}
		}

		/// <summary>
		/// Backing store for the AddressCommand property
		/// </summary>
		public static readonly BindableProperty AddressCommandProperty = BindableProperty.Create<FirmContactCard,ICommand>(p => p.AddressCommand, default(ICommand), BindingMode.TwoWay);

		/// <summary>
		/// Gets or sets the AddressCommand.
		/// Command is executed when a address is tapped during an interaction.
		/// The command data will be the address string.
		/// </summary>
		public ICommand AddressCommand {
			get { return (ICommand)GetValue(AddressCommandProperty); }
			set {
				if(Equals(AddressCommand,value)) {
					return;
				}
				SetValue(AddressCommandProperty, value);
				OnPropertyChanged("AddressCommand");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FirmContactCard" /> class.
		/// </summary>
		public FirmContactCard() {

			VerticalOptions = LayoutOptions.CenterAndExpand;
			HorizontalOptions = LayoutOptions.CenterAndExpand;
			Padding = new Thickness(0,0,0,5);
			Margin = new Thickness(0,0,0,5);
			ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Star});
			// Row 0 (Auto) holds the name label, which is added without a row and so lands there;
			// row 1 (Star) holds the first row of buttons.
			RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});
			RowDefinitions.Add(new RowDefinition {Height = GridLength.Star});
			RowSpacing = 0;
			ColumnSpacing = 5;

			// The card is built each time FirmContact changes, on the UI scheduler because
			// Children are altered. Earlier rows are removed before a non-null contact is built,
			// so a second contact replaces the first.
			this.OnReaction(p => p.FirmContact, scheduler: RxRvApp.UIScheduler)
				.Do(current => {
					// A null contact returns before Children.Clear, so the previous card stays on
					// screen instead of being emptied.
					if(current == null){
						return;
					}

					// Index of the next free column in the current button grid; once it passes 1,
					// the grid holds two buttons and is flushed into the card.
					int columnCount = 0;

					Children.Clear();
					// Drops rows added by an earlier build, back to the two defined in the
					// constructor.
					while (RowDefinitions.Count > 2)
						RowDefinitions.RemoveAt(RowDefinitions.Count - 1);

					// Reads the current value delivered with this change, not the live property.
					Children.Add(new Label(){
						Text = current.Name,
						FontSize = 25,
						VerticalOptions = LayoutOptions.Center,
						VerticalTextAlignment = TextAlignment.Center,
						HorizontalTextAlignment = TextAlignment.Center,
						HorizontalOptions = LayoutOptions.CenterAndExpand,
						Margin = new Thickness(10,10)
					});

					// The first button grid sits in row 1 with one column; a second column is
					// added once a single button leaves room for another.
					var grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
					grid.SetValue(RowProperty, 1);
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

					if (current.Email != null) {

						var email = new AnimatedButton();

						var frame = new Frame { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 50 };
                        email.Content = frame;

                        var mail = new StackLayout();
						var emailImage = new Image {Source = "ema_contacts.png", HeightRequest = 40 };
						mail.Children.Add(emailImage);
						var emailAddress = current.Email;

						var emailLabel = new Label {Text = "Email", Margin = new Thickness(0, 0, 0, 5), Style = AppConst.Light, HorizontalOptions = LayoutOptions.CenterAndExpand};
						mail.Children.Add(emailLabel);

						var gestureEmail = new TapGestureRecognizer();
						gestureEmail.Tapped += (sender, e) => {
							// The two ScaleTo calls are not awaited, so both start at once rather
							// than one after the other.
							emailImage.ScaleTo(0.95, 50, Easing.CubicOut);
							emailImage.ScaleTo(1, 50, Easing.CubicIn);
							emailAddress.SendEmail();
						};

						frame.Content = mail;
                        email.GestureRecognizers.Add(gestureEmail);

                        email.SetValue(Grid.ColumnProperty, columnCount);
						grid.Children.Add(email);
						columnCount++;

					}

					if (current.Phone != null) {

						var number = current.Phone;

                        var phone = new AnimatedButton();

						var frame = new Frame {HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 50};
                        phone.Content = frame;

                        var phoneStack = new StackLayout();
						var phoneImage = new Image {Source = "tel_fixed_call.png", HeightRequest = 40 };
						var phoneLabel = new Label {Text = "Call", Margin = new Thickness(0, 0, 0, 5), Style = AppConst.Light, HorizontalOptions = LayoutOptions.CenterAndExpand};

						phoneStack.Children.Add(phoneImage);
						phoneStack.Children.Add(phoneLabel);

						var gesturePhone = new TapGestureRecognizer();
						gesturePhone.Tapped += (sender, e) => {
							phoneImage.ScaleTo(0.95, 50, Easing.CubicOut);
							phoneImage.ScaleTo(1, 50, Easing.CubicIn);
							// Spaces become hyphens before dialing, e.g. "12 34 56" becomes
							// "12-34-56".
							number.Replace(" ", "-").PlacePhoneCall();
						};

						frame.Content = phoneStack;
                        phone.GestureRecognizers.Add(gesturePhone);

                        phone.SetValue(Grid.ColumnProperty, columnCount);
						grid.Children.Add(phone);
						columnCount++;

						// Trace with email and phone both set: email takes column 0 (count 1) and
						// phone takes column 1 (count 2). This grid is then added to the card, a
						// third row is defined, and a fresh grid targets row 2 with the count
						// reset to 0.
						if (columnCount > 1) {
							columnCount = 0;
							Children.Add(grid);
							RowDefinitions.Add(new RowDefinition {Height = GridLength.Star});
							grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
							grid.SetValue(RowProperty, 2);
						} else {
							// With only one button placed so far, a second column is added so the
							// next button has a place beside it.
							grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
						}

					}

					if (current.Address != null) {

                        var address = current.Address;

                        var location = new AnimatedButton();
                        
						var frame = new Frame {HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 50 };
                        location.Content = frame;
                        
						var locationImage = new Image { Source = "loc_map_route.png" ,HeightRequest = 40 };
						var locationStack = new StackLayout();
						var locationLabel = new Label {Text = "Directions", Margin = new Thickness(0, 0, 0, 5), Style = AppConst.Light, HorizontalOptions = LayoutOptions.CenterAndExpand};

						locationStack.Children.Add(locationImage);
						locationStack.Children.Add(locationLabel);

						var gestureLocation = new TapGestureRecognizer();
						gestureLocation.Tapped += (sender, e) => {

							//Dont open maps if its a P.O. Box
							if(address.Contains("PO Box"))
								return; 

							// Because the PO Box check returns first, tapping such an address
							// shows no scale animation; the match is case-sensitive.
							locationImage.ScaleTo(0.95, 50, Easing.CubicOut);
							locationImage.ScaleTo(1, 50, Easing.CubicIn);
							// AddressCommand is read at tap time, so a command assigned after the
							// card was built is still used. CanExecute and Execute receive the
							// same address string.
							if (AddressCommand != null && AddressCommand.CanExecute(address)) {
								AddressCommand.Execute(address);
							}
						};

						frame.Content = locationStack;
                        location.GestureRecognizers.Add(gestureLocation);

                        location.SetValue(Grid.ColumnProperty, columnCount);
						grid.Children.Add(location);
						columnCount++;

						// This is the same flush as for the phone button; with phone and address
						// set but no email, they fill columns 0 and 1 and the grid moves into the
						// card.
						if (columnCount > 1) {
							columnCount = 0;
							RowDefinitions.Add(new RowDefinition {Height = GridLength.Star});
							Children.Add(grid);
							grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
							grid.SetValue(RowProperty, 2);
						} else {
							grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
						}

					}

					if (current.Website != null) {

						var address = current.Website;

                        var web = new AnimatedButton();

						var frame = new Frame {HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 50 };
                        web.Content = frame;

                        var webStack = new StackLayout();
						var webImage = new Image { Source = "net_computer.png", HeightRequest = 40 };
						webStack.Children.Add(webImage);
						var webLabel = new Label {Text = "WebSite", Margin = new Thickness(0, 0, 0, 5), Style = AppConst.Light, HorizontalOptions = LayoutOptions.CenterAndExpand};
						webStack.Children.Add(webLabel);

						var gestureWeb = new TapGestureRecognizer();
						gestureWeb.Tapped += (sender, e) => {

							webImage.ScaleTo(0.95, 50, Easing.CubicOut);
							webImage.ScaleTo(1, 50, Easing.CubicIn);

							// Unlike the directions button, the animation has already run before
							// this check returns.
							if(address.Contains("PO Box"))
								return;

							var escaped = Uri.EscapeUriString(address);
							if (!Uri.TryCreate(escaped, UriKind.Absolute, out var uri) && !Uri.TryCreate("http://" + escaped, UriKind.Absolute, out uri))
								return;

							// OpenAsync is not awaited, so the handler does not wait for the
							// browser.
							Xamarin.Essentials.Browser.OpenAsync(uri);
						};

						frame.Content = webStack;
                        web.GestureRecognizers.Add(gestureWeb);

                        web.SetValue(Grid.ColumnProperty, columnCount);
						grid.Children.Add(web);
						// The website button never flushes; it adds a column so the grid can hold
						// it next to any button already there.
						grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
					}

					// Adds the last grid, which holds one or two buttons, or none when every field
					// is null. With all four fields set, email and call fill row 1 and directions
					// and website fill row 2.
					Children.Add(grid);
				})
				.Until();
		}
	}
}
