/*
 * Subclasses the plugin's rounded box view so that only property-change notifications whose name
 * contains IsVisible reach the base handler, and all others are dropped.
 */
using RoundedBoxView.Forms.Plugin.Abstractions;

namespace BelvoVio.Controls
{
    /// <summary>
    /// A box view with some issues fixed
    /// </summary>
    public class RvBoxView : RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
    {
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // A null name returns here and never reaches the base class.
            if (propertyName == null)
            {
                return;
            }

            if (propertyName.Contains(nameof(IsVisible)))
            {
                base.OnPropertyChanged(propertyName);
            }
        }
    }


}
