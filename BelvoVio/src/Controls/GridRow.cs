using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
	/// <summary>
	/// A settings-style row: a wide first column for the caption and a second, sized to its
	/// content, for the value. Tapping the row runs SelectedCommand while CanSelect is true.
	/// </summary>
	public class GridRow : Grid
	{
		public static readonly BindableProperty SelectedCommandProperty =
			BindableProperty.Create(nameof(SelectedCommand), typeof(ICommand), typeof(GridRow));

		public static readonly BindableProperty CanSelectProperty =
			BindableProperty.Create(nameof(CanSelect), typeof(bool), typeof(GridRow), true);

		public GridRow()
		{
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() =>
			{
				if (CanSelect && SelectedCommand != null && SelectedCommand.CanExecute(null)) SelectedCommand.Execute(null);
			}) });
		}

		public ICommand SelectedCommand
		{
			get { return (ICommand) GetValue(SelectedCommandProperty); }
			set { SetValue(SelectedCommandProperty, value); }
		}

		public bool CanSelect
		{
			get { return (bool) GetValue(CanSelectProperty); }
			set { SetValue(CanSelectProperty, value); }
		}
	}
}
