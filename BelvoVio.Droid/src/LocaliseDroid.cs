/*
 * Backs the ILocalize dependency through Xamarin.Forms DependencyService. GetCurrentCultureInfo
 * returns a new en-US CultureInfo on every call.
 */
using System.Globalization;
using Android.Content.Res;
using Java.Util;

[assembly: Xamarin.Forms.Dependency(typeof(BelvoVio.Droid.LocaliseDroid))]
// ReSharper disable once CheckNamespace
namespace BelvoVio.Droid
{
	public class LocaliseDroid : ILocalize
  {
    public CultureInfo GetCurrentCultureInfo()
		{
            var androidLocale = Java.Util.Locale.Default;
            var netLanguage = androidLocale.ToString().Replace("_", "-");
            var ci = new CultureInfo("en-US");
            return ci;
        }
	}
}
