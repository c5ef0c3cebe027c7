/*
 * Turns a grid of image buttons into a numeric keypad that builds a digit string and reports each
 * change through a bindable command. The constructor wires buttons whose text starts with a digit
 * to an append command, with their text as the parameter, and every other button to a delete
 * command. Both commands update InputString, whose setter raises a property change that
 * OnPropertyChanged forwards to KeypadTextChangedCommand.
 */
using System;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BelvoVio.Controls;

namespace BelvoVio
{
	public partial class KeypadGrid : Grid
	{
		public ICommand KeypadTextChangedCommand
		{
			get { return (ICommand) GetValue(KeypadTextChangedCommandProperty); }
			set
			{
				if (Equals(KeypadTextChangedCommand, value))
					return;

				SetValue(KeypadTextChangedCommandProperty, value);
				OnPropertyChanged();
			}
		}

		ICommand keypadPressedCommand;
		ICommand KeypadPressedCommand
		{
			set
			{
				if (Equals(keypadPressedCommand, value))
					return;

				keypadPressedCommand = value;
				OnPropertyChanged();
			}
			get { return keypadPressedCommand; }
		}

		ICommand deletePressedCommand;
		ICommand DeletePressedCommand
		{
			set
			{
				if (Equals(deletePressedCommand, value))
					return;

				deletePressedCommand = value;
				OnPropertyChanged();
			}
			get { return deletePressedCommand; }
		}

		string inputString;
		public string InputString
		{
			set
			{
				if (string.Equals(inputString, value))
					return;

				inputString = value;
				OnPropertyChanged();
			}
			get { return inputString; }
		}

		public static readonly BindableProperty KeypadTextChangedCommandProperty =
			BindableProperty.Create<KeypadGrid, ICommand>(p => p.KeypadTextChangedCommand,
														  default(ICommand),
														  BindingMode.TwoWay);

		public KeypadGrid()
		{
			InitializeComponent();

			// A null string starts empty and a lone "0" is replaced rather than extended, so
			// pressing 5 after "0" gives "5", not "05".
			KeypadPressedCommand = new Command<string>((key) =>
			{
				if (InputString == null)
					InputString = "";
				if (InputString.Equals("0"))
					InputString = "";

				InputString += key;
			});

			DeletePressedCommand = new Command((a) =>
			{
				if (InputString == null)
				{
					InputString = "0";
					return;
				}
				var val = InputString.Remove(InputString.Length - 1, 1);
				// Removing the last character of "7" leaves "", which falls back to "0", so the
				// display never goes blank after a delete.
				InputString = val.IsNullOrWhitespace() ? "0" : val;
			});

			// set pressed commands for each button as 'pressed' command is now attached to
			// the keypad grid
			Children.OfType<Controls.ImageButton>().ForEach((b) =>
			{
				// Only the first character of Text decides the role, so a button labelled "1" and
				// one labelled "9x" both append their text.
				if (b.Text[0] >= '0' && b.Text[0] <= '9')
				{
					b.Command = KeypadPressedCommand;
					b.CommandParameter = b.Text;
				}
				else
				{
					// backspace
					b.Command = DeletePressedCommand;
				}
			});
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			// Only InputString changes are forwarded, and only when the bound command accepts the
			// new string.
			if (propertyName == nameof(InputString) &&
			    KeypadTextChangedCommand != null &&
				KeypadTextChangedCommand.CanExecute(InputString))
			{
				KeypadTextChangedCommand.Execute(InputString);
			}
		}
	}
}
