/*
 * XAML markup extension that turns Source into an ImageSource loaded from a platform file.
 * ContentProperty lets Source be given positionally, and a null Source yields null.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio
{
    [ContentProperty("Source")]
    public class ImagePlatformFileExtension : IMarkupExtension
    {
        #region Implemented Interfaces

        #region IMarkupExtension

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
                return null;

            return ImageSource.FromFile(Source);
        }
        #endregion
        #endregion

        #region Properties

        public string Source { get; set; }
        #endregion
    }
}
