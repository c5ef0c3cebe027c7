/*
 * Shows a matter's fields as a two-column card of bold captions and values, rebuilding its child
 * labels each time the bound MatterDetails changes. The constructor sets up the columns and
 * subscribes to changes of MatterDetails, and OnMatterDetailsChanged clears and refills the grid's
 * rows and children from the new value. Six fields always get a row, and their caption is greyed
 * when the value is blank. Seven further fields get a row only when they hold a value.
 */
using System;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.GraphQL.Client.Models.Matter;

using Xamarin.Forms;

namespace BelvoVio.Controls
{
	/// <summary>
	/// Grid-based card that owns all of its children; any child added from outside is removed on
	/// the next non-null MatterDetails change.
	/// </summary>
	public class MatterDetailsCard: Grid
	{
		/// <summary>
		/// Bindable backing store for MatterDetails, defaulting to null and binding two-way unless
		/// a binding asks otherwise.
		/// </summary>
		public static readonly BindableProperty MatterDetailsProperty =
			BindableProperty.Create<MatterDetailsCard, Matter>(p => p.MatterDetails, default(Matter), BindingMode.TwoWay);

		public Matter MatterDetails
		{
			get => (Matter) GetValue(MatterDetailsProperty);
			set
			{
				// Returns early when the new matter equals the current one, so no property-change
				// notification is raised and no rebuild runs.
				if (object.Equals((object) this.MatterDetails, (object) value))
					return;
				SetValue(MatterDetailsProperty, value);
				// Notifies again by name after SetValue, so the change is also raised through
				// OnPropertyChanged.
				OnPropertyChanged(nameof(MatterDetails));
			}
		}

		public MatterDetailsCard()
		{
			this.VerticalOptions = LayoutOptions.FillAndExpand;
			this.HorizontalOptions = LayoutOptions.FillAndExpand;
			this.RowSpacing = 0;
			this.ColumnSpacing = 5;
			// Two equal star columns: column 0 holds captions and column 1 holds values, each
			// taking half the width after the 5-unit spacing.
			this.ColumnDefinitions.Add(
				new ColumnDefinition
				{
					Width = GridLength.Star
				}
			);
			this.ColumnDefinitions.Add(
				new ColumnDefinition
				{
					Width = GridLength.Star
				}
			);

			// Runs OnMatterDetailsChanged for each new MatterDetails value, delivered on
			// RxRvApp.UIScheduler because the handler replaces children of this view.
			this.OnReaction(p => p.MatterDetails, false, RxRvApp.UIScheduler)
			    .Do(OnMatterDetailsChanged)
			    .Until();

		}

		/// <summary>
		/// Rebuilds the grid from current, giving each caption/value pair its own row index in
		/// column order.
		/// </summary>
		private void OnMatterDetailsChanged(Matter current)
		{
			// A null matter leaves the previous contents in place rather than clearing the card.
			if (current == null) return;

			// Clears children and row definitions first so repeated changes replace the layout
			// instead of stacking rows beneath the old ones.
			this.Children.Clear();
			this.RowDefinitions.Clear();
			int row = 0;
			this.RowDefinitions.Add(
				new RowDefinition()
				{
					Height = GridLength.Auto
				}
			);
			// Caption colour marks a missing value: black when FileNumber has non-whitespace text,
			// AppConst.LightGray otherwise; the caption itself is still shown.
			Label label = new Label()
			{

				FontAttributes = FontAttributes.Bold,
				Text = "File Number",
				TextColor = !current.FileNumber.IsNullOrWhitespace() ? Color.Black : AppConst.LightGray
			};
			// The caption sets no column, so it sits in column 0 by default.
			label.SetValue(Grid.RowProperty, row);

			var valueLabel = new Label()
			{
				Text = current.FileNumber,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 0, 0, 5),
				Style = AppConst.Light
			};
			// Post-increment gives the value the same row as its caption, then advances; for the
			// first pair both get row 0 and row becomes 1.
			valueLabel.SetValue(Grid.RowProperty, row++);
			valueLabel.SetValue(Grid.ColumnProperty, 1);

			this.Children.Add(label);
			this.Children.Add(valueLabel);

			this.RowDefinitions.Add(
				new RowDefinition()
				{
					Height = GridLength.Auto
				}
			);
			this.RowDefinitions.Add(
				new RowDefinition()
				{
					Height = GridLength.Auto
				}
			);
			label = new Label()
			{

				FontAttributes = FontAttributes.Bold,
				Text = "Category",
				TextColor = !current.MatterCategory.IsNullOrWhitespace() ? Color.Black : AppConst.LightGray
			};
			label.SetValue(Grid.RowProperty, row);

			valueLabel = new Label()
			{
				Text = current.MatterCategory,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 0, 0, 5),
				Style = AppConst.Light
			};
			valueLabel.SetValue(Grid.RowProperty, row++);
			valueLabel.SetValue(Grid.ColumnProperty, 1);

			this.Children.Add(label);
			this.Children.Add(valueLabel);

			this.RowDefinitions.Add(
				new RowDefinition()
				{
					Height = GridLength.Auto
				}
			);
			label = new Label()
			{

				FontAttributes = FontAttributes.Bold,
				Text = "Type",
				TextColor = !current.MatterType.IsNullOrWhitespace() ? Color.Black : AppConst.LightGray
			};
			label.SetValue(Grid.RowProperty, row);

			valueLabel = new Label()
			{
				Text = current.MatterType,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 0, 0, 5),
				Style = AppConst.Light
			};
			valueLabel.SetValue(Grid.RowProperty, row++);
			valueLabel.SetValue(Grid.ColumnProperty, 1);

			this.Children.Add(label);
			this.Children.Add(valueLabel);


			this.RowDefinitions.Add(
				new RowDefinition()
				{
					Height = GridLength.Auto
				}
			);
			label = new Label()
			{

				FontAttributes = FontAttributes.Bold,
				Text = "Title",
				TextColor = !current.Title.IsNullOrWhitespace() ? Color.Black : AppConst.LightGray
			};
			label.SetValue(Grid.RowProperty, row);

			// Only the Title value gets a WidthRequest, computed from
			// Application.Current.MainPage.Width minus 15, so a main page must exist when the card
			// is filled.
			valueLabel = new Label()
			{
				Text = current.Title,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 0, 0, 5),
				Style = AppConst.Light,
				WidthRequest = Application.Current.MainPage.Width - 15
			};
			valueLabel.SetValue(Grid.RowProperty, row++);
			valueLabel.SetValue(Grid.ColumnProperty, 1);

			this.Children.Add(label);
			this.Children.Add(valueLabel);

			this.RowDefinitions.Add(
				new RowDefinition()
				{
					Height = GridLength.Auto
				}
			);
			label = new Label()
			{

				FontAttributes = FontAttributes.Bold,
				Text = "Status",
				TextColor = !current.Status.IsNullOrWhitespace() ? Color.Black : AppConst.LightGray
			};
			label.SetValue(Grid.RowProperty, row);

			valueLabel = new Label()
			{
				Text = current.Status,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 0, 0, 5),
				Style = AppConst.Light
			};
			valueLabel.SetValue(Grid.RowProperty, row++);
			valueLabel.SetValue(Grid.ColumnProperty, 1);

			this.Children.Add(label);
			this.Children.Add(valueLabel);

			this.RowDefinitions.Add(
				new RowDefinition()
				{
					Height = GridLength.Auto
				}
			);
			this.RowDefinitions.Add(
				new RowDefinition()
				{
					Height = GridLength.Auto
				}
			);
			// LastUpdate is checked against null rather than for whitespace, since it is formatted
			// below rather than shown as a string.
			label = new Label()
			{

				FontAttributes = FontAttributes.Bold,
				Text = "Last Update",
				TextColor = current.LastUpdate != null ? Color.Black : AppConst.LightGray
			};
			label.SetValue(Grid.RowProperty, row);

			// The format gives the abbreviated day name, two-digit day, full month name and
			// four-digit year; a null LastUpdate leaves the label text null.
			valueLabel = new Label()
			{
				Text = current.LastUpdate?.ToString("ddd dd MMMM yyyy"),
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 0, 0, 5),
				Style = AppConst.Light
			};
			valueLabel.SetValue(Grid.RowProperty, row++);
			valueLabel.SetValue(Grid.ColumnProperty, 1);

			this.Children.Add(label);
			this.Children.Add(valueLabel);

			// add an empty row
			row++;
			this.RowDefinitions.Add(
				new RowDefinition()
				{
					Height = 15
				}
			);

			// From here the fields are optional: a caption and value are added only when the value
			// has content, so rows stay packed with no gaps for missing fields.
			if (!current.State.IsNullOrWhitespace())
			{
				this.RowDefinitions.Add(
					new RowDefinition()
					{
						Height = GridLength.Auto
					}
				);
				// Optional captions set no TextColor, since they only appear when their value is
				// present.
				label = new Label()
				{

					FontAttributes = FontAttributes.Bold,
					Text = "State"
				};
				label.SetValue(Grid.RowProperty, row);

				valueLabel = new Label()
				{
					Text = current.State,
					Margin = new Thickness(0, 0, 0, 5),
					Style = AppConst.Light,
					HorizontalOptions = LayoutOptions.Start
				};
				valueLabel.SetValue(Grid.RowProperty, row++);
				valueLabel.SetValue(Grid.ColumnProperty, 1);

				this.Children.Add(label);
				this.Children.Add(valueLabel);
			}
			if (!current.Country.IsNullOrWhitespace())
			{
				this.RowDefinitions.Add(
					new RowDefinition()
					{
						Height = GridLength.Auto
					}
				);
				label = new Label()
				{

					FontAttributes = FontAttributes.Bold,
					Text = "Country"
				};
				label.SetValue(Grid.RowProperty, row);

				// Unlike the State value, this value and the ones after it set no
				// HorizontalOptions, so they use the Label default.
				valueLabel = new Label()
				{
					Text = current.Country,
					Margin = new Thickness(0, 0, 0, 5),
					Style = AppConst.Light
				};
				valueLabel.SetValue(Grid.RowProperty, row++);
				valueLabel.SetValue(Grid.ColumnProperty, 1);

				this.Children.Add(label);
				this.Children.Add(valueLabel);
			}
			if (!current.Property.IsNullOrWhitespace())
			{
				this.RowDefinitions.Add(
					new RowDefinition()
					{
						Height = GridLength.Auto
					}
				);
				label = new Label()
				{

					FontAttributes = FontAttributes.Bold,
					Text = "Property"
				};
				label.SetValue(Grid.RowProperty, row);

				valueLabel = new Label()
				{
					Text = current.Property,
					Margin = new Thickness(0, 0, 0, 5),
					Style = AppConst.Light
				};
				valueLabel.SetValue(Grid.RowProperty, row++);
				valueLabel.SetValue(Grid.ColumnProperty, 1);

				this.Children.Add(label);
				this.Children.Add(valueLabel);
			}
			if (!current.Family.IsNullOrWhitespace())
			{
				this.RowDefinitions.Add(
					new RowDefinition()
					{
						Height = GridLength.Auto
					}
				);
				label = new Label()
				{

					FontAttributes = FontAttributes.Bold,
					Text = "Family"
				};
				label.SetValue(Grid.RowProperty, row);

				valueLabel = new Label()
				{
					Text = current.Family,
					Margin = new Thickness(0, 0, 0, 5),
					Style = AppConst.Light
				};
				valueLabel.SetValue(Grid.RowProperty, row++);
				valueLabel.SetValue(Grid.ColumnProperty, 1);

				this.Children.Add(label);
				this.Children.Add(valueLabel);
			}

			if (!current.Stage.IsNullOrWhitespace())
			{
				this.RowDefinitions.Add(
					new RowDefinition()
					{
						Height = GridLength.Auto
					}
				);
				label = new Label()
				{

					FontAttributes = FontAttributes.Bold,
					Text = "Stage"
				};
				label.SetValue(Grid.RowProperty, row);

				valueLabel = new Label()
				{
					Text = current.Stage,
					Margin = new Thickness(0, 0, 0, 5),
					Style = AppConst.Light
				};
				valueLabel.SetValue(Grid.RowProperty, row++);
				valueLabel.SetValue(Grid.ColumnProperty, 1);

				this.Children.Add(label);
				this.Children.Add(valueLabel);
			}

			// FIRBStatus is tested only for null, so an empty or whitespace string still adds a
			// row, unlike the other optional fields.
			if (current.FIRBStatus != null)
			{
				this.RowDefinitions.Add(
					new RowDefinition()
					{
						Height = GridLength.Auto
					}
				);
				label = new Label()
				{

					FontAttributes = FontAttributes.Bold,
					Text = "FIRB Status"
				};
				label.SetValue(Grid.RowProperty, row);

				// The last pair still increments row, though nothing is placed after it.
				valueLabel = new Label()
				{
					Text = current.FIRBStatus,
					Margin = new Thickness(0, 0, 0, 5),
					Style = AppConst.Light
				};
				valueLabel.SetValue(Grid.RowProperty, row++);
				valueLabel.SetValue(Grid.ColumnProperty, 1);

				this.Children.Add(label);
				this.Children.Add(valueLabel);

			}


		}
	}
}
