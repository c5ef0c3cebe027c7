/*
 * Markup extension that looks up its Text as a key in the assembly's embedded resources, using the
 * culture from a registered ILocalize service, or the current culture if none is registered.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Reflection;
using System.Globalization;
using System.Resources;

namespace BelvoVio
{
	[ContentProperty ("Text")]
	public class TranslateExtension : IMarkupExtension
	{
		private readonly CultureInfo ci;
		const string ResourceId = "BelvoVio.AppResources";

		public TranslateExtension()
		{
			var ti = DependencyService.Get<ILocalize>();
			this.ci = ti != null ? ti.GetCurrentCultureInfo() : CultureInfo.CurrentCulture;
		}

		public string Text { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			if (Text == null)
			{
				return "";
			}
			ResourceManager resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);

			string translation = null;
			try
			{
				// Exceptions from the culture-specific lookup are swallowed; a null result then
				// falls back to a lookup that uses the current UI culture.
				translation = resmgr.GetString(Text, this.ci);
			}
			catch (Exception)
			{
			}

			string valueSelected = resmgr.GetString(Text);

			if(translation == null)
			{
				return valueSelected;
			}
			return translation;
		}
	}
}
