/*
 * Defines a list cell that shows a document's icon, a title of up to two lines and its creation
 * time, with a one-pixel divider along the bottom, and a model that turns a Document into the
 * bound strings. The cell binds by property name, so the model's property names must match the
 * nameof references in the cell.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using BelvoVio.GraphQL.Client.Models.Formatters;

namespace BelvoVio.Controls
{
	public class DocumentCell : ViewCell
	{
		public DocumentCell()
		{
			Height = 70;

			var mainGrid = new Grid { 
				Margin = new Thickness(15, 0),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ColumnSpacing = 10,
				RowSpacing = 0
			};
			// Columns are icon (auto), text (takes remaining width) and a third auto column that
			// holds no child of its own.
			mainGrid.ColumnDefinitions.Add (new ColumnDefinition{ Width = GridLength .Auto});
			mainGrid.ColumnDefinitions.Add (new ColumnDefinition{ Width = GridLength.Star });
			mainGrid.ColumnDefinitions.Add (new ColumnDefinition{ Width = GridLength.Auto });


			var image = new Image { 
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, 10),
			};

			image.SetBinding (Image.SourceProperty, nameof(DocumentCellModel.DocIcon));


			//Create the Text Grid
			var textGrid = new StackLayout {
				Orientation = StackOrientation.Vertical, 
				Spacing = 0,
				Padding = 0,
				Margin = new Thickness(0, 5)
			};
			textGrid.SetValue (Grid.ColumnProperty, 1);

			#region Text Grid

			//Title label
			var title = new LabelWithMaxLines {
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.FillAndExpand,

				MaxLines = 2
			};
			title.SetBinding (Label.TextProperty, nameof(DocumentCellModel.DocTitle));

			//Last updated label
			var updated = new Label {
				VerticalTextAlignment = TextAlignment.Start,
				Style = AppConst.Light,
				FontSize = 12,
				TextColor = AppConst.BackgroundGrey,
				VerticalOptions = LayoutOptions.FillAndExpand,
				MinimumHeightRequest = 15
			};
			updated.SetBinding (Label.TextProperty, nameof(DocumentCellModel.LastUpdated));


			textGrid.Children.Add (title);
			textGrid.Children.Add (updated);

			#endregion

			//A line to separate it.
			var line = new BoxView {
				BackgroundColor = AppConst.LightestGray,
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			// No row or column is set, so the line starts at column 0 in the same row as the
			// others and spans all three; End alignment keeps it at the bottom edge.
			line.SetValue (Grid.ColumnSpanProperty, 3);


			mainGrid.Children.Add (image);
			mainGrid.Children.Add (textGrid);
			mainGrid.Children.Add (line);

			View = mainGrid;
		}
	}


	public class DocumentCellModel 
	{
		public Document Document { get; set; }

		public string DocTitle => Document.Title;

		public DocumentCellModel (Document document)
		{
			Document = document;
		}

		/// <summary>
		/// A null CreationDate gives a null label text; otherwise day, full month name, two-digit
		/// year and 12-hour time with AM/PM designator in the current culture.
		/// </summary>
		public string LastUpdated => Document.CreationDate?.ToString ("dd MMMM yy, hh:mmtt");

		public string DocIcon
		{
			get
			{
				string docType = "{0}.png".FormatWith(Document.Type);
				if (AppConst.DocIcons.Any (s => docType == s)){
					return docType;
				}
				return AppConst.MissingIcon;
			}
		}
	}
}
