/*
 * XAML markup extension that loads Source as an embedded-resource ImageSource, and a null Source
 * yields null.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelvoVio.Controls;

namespace BelvoVio
{
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        #region Implemented Interfaces

        #region IMarkupExtension

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
                return null;

            // ToggleButton only supplies the assembly that is searched, so Source must be the full
            // resource name within that assembly.
            return ImageSource.FromResource(Source, typeof(ToggleButton));
        }
        #endregion
        #endregion

        #region Properties

        public string Source { get; set; }
        #endregion
    }
}
