using System;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// A day the calendar marks with a coloured dot. The colours are the ones the calendar legend
    /// explains: red for a day with an error, orange for a short day, green for a complete day.
    /// </summary>
    public class MarkedDate
    {
        public DateTime Date { get; set; }

        public Color Colour { get; set; }

        /// <summary>
        /// An error wins over the hours, so a full day with an error is still red.
        /// </summary>
        public MarkedDate SetColourByErrorOrHours(bool hasError, bool hasFullDay)
        {
            Colour = hasError ? AppConst.ButtonRed : hasFullDay ? AppConst.ButtonGreen : AppConst.ButtonOrange;
            return this;
        }
    }
}
