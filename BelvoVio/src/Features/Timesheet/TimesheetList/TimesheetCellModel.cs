/*
 * Holds the display state for one timesheet row built from a TimeslipSummary. The constructor
 * stores the submit callback and the note-or-activity choice, then SetTimeslip fills in the units
 * or time text, the sync icons, the error flag and the title, and it can be called again to rebind
 * the row. Computed properties derive category initials, a palette colour and the activity line
 * from the current timeslip. A PropertyChanged handler links the submit switch to the callback and
 * the row background, and Dispose removes that handler.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using BelvoVio.Common;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.TimesheetList
{
	public class TimesheetCellModel : IDisposable, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private readonly Action<TimeslipSummary> _onSubmit;

		public bool SubmitSwitchVisible { get; set; }

		public bool SubmitSwitchToggled { get; set; }

		public bool HasError { get; set; }

		public Color BackgroundColor { get; set; }

		public string UnitsDisplay { get; set; }

		public string TimeslipTitle { get; set; }

		public bool ShowRefreshIcon { get; set; }

		public bool ShowNoteAsActivity { get; set; }

		public TimeslipSummary Timeslip { get; private set; }

		/// <summary>
		/// Take the first letter of each word in title and supply reasonable dummy image
		/// </summary>
		public string TypeInitial
		{
			get
			{
				// A null category becomes "Default", giving "De"; "Family Law" gives "FL", one
				// word gives up to its first two letters.
				var strings = (Timeslip.MatterCategory?.Split(' ')??new[]{"Default"}).Select(s => Regex.Replace(s, @"[^a-zA-Z]", "")).Where(s => !s.IsNullOrWhitespace()).ToArray();
				if (strings.Length == 0)
					strings = new[] { "Default" };

				return strings.Length > 1
					? "{0}{1}".FormatWith(strings[0][0], strings[1][0])
					: strings[0].Substring(0, Math.Min(2, strings[0].Length));
			}

		}

		/// <summary>
		/// Get color based on a hash of the matter category
		/// </summary>
		public Color IconColor {
			// A null category uses index 0; otherwise the absolute hash modulo the palette length
			// keeps the same category on the same colour.
			get => AppConst.MatterColors[Math.Abs(Timeslip.MatterCategory == null ? 0 : PageHelpers.CalculateHash(Timeslip.MatterCategory)) % AppConst.MatterColors.Length];
		}

		public string ActivityAndTitle
		{
			get
			{
				if (ShowNoteAsActivity)
				{
					// Returns null only when both parts are blank; if only one is blank, the text
					// is still formatted with the separator.
					if (Timeslip == null || Timeslip.Note.IsNullOrWhitespace() && Timeslip.Title.IsNullOrWhitespace())
						return null;
					return "{0} | {1}".FormatWith(Timeslip?.Note, Timeslip?.Title);
				}
				if (Timeslip ==null || Timeslip.ActivityDescription.IsNullOrWhitespace() && Timeslip.Title.IsNullOrWhitespace())
					return null;
				return "{0} | {1}".FormatWith(Timeslip?.ActivityDescription, Timeslip?.Title);
			}
		}

		public TimesheetCellModel(TimeslipSummary timeslip, Action<TimeslipSummary> onSubmit, TimeMode timeMode, bool showNoteAsActivity)
		{
			_onSubmit = onSubmit;
			ShowNoteAsActivity = showNoteAsActivity;
			SetTimeslip(timeslip, timeMode);
			// Subscribing after SetTimeslip means change notifications raised while the initial
			// values are set never reach the handler.
			PropertyChanged += TimesheetCellModel_PropertyChanged;
		}

		public void SetTimeslip(TimeslipSummary timeslip, TimeMode timeMode)
		{
			Timeslip = timeslip;
			SubmitSwitchVisible = false;
			SubmitSwitchToggled = false;
			// In units mode 1 gives "1 Unit" and 3 gives "3 Units"; otherwise total minutes are
			// formatted in the "digital" style.
			UnitsDisplay = timeMode == TimeMode.Units
				? "{0} Unit{1}".FormatWith(timeslip.Units, timeslip.Units == 1 ? "" : "s")
				: MinutesToString.ConvertTotalMinsToString(Timeslip.TimeWorked.TotalMinutes, "digital");
			// The refresh icon and the error flag never both show: unsynced with no error id shows
			// refresh, and any error id shows the error.
			ShowRefreshIcon = !timeslip.IsSynced && !timeslip.SyncErrorID.HasValue;
			HasError = timeslip.SyncErrorID.HasValue;
			if (Timeslip?.Client.IsNullOrWhitespace() ?? false)
				TimeslipTitle = "No Matter Selected";
			else TimeslipTitle = Timeslip.Client;
		}


		void TimesheetCellModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(SubmitSwitchToggled))
			{
				// The callback runs on every toggle change, on and off, before the background is
				// recomputed.
				_onSubmit(Timeslip);

				BackgroundColor = SubmitSwitchToggled && SubmitSwitchVisible
					? Color.Maroon
					: Color.White;
			}

			if (e.PropertyName == nameof(SubmitSwitchVisible))
			{
				// Hiding the switch always leaves the row white, because the expression below also
				// needs the switch to be visible.
				if (!SubmitSwitchVisible)
				{
					BackgroundColor = Color.White;
				}

				BackgroundColor = SubmitSwitchToggled && SubmitSwitchVisible
					? Color.Maroon
					: Color.White;
			}
		}

		public void Dispose()
		{
			PropertyChanged -= TimesheetCellModel_PropertyChanged;
		}
	}
}
