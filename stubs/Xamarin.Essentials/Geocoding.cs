// Stand-in for Xamarin.Essentials (its served build throws on every call): called members only.
// The device's geocoder answers from places.txt beside it (one "place, latitude, longitude" a
// line): the places whose name the address holds, off the main thread as Android's geocoder
// answers. An address that names no place there has no locations.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geocoding
    {
        public static Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            if (address == null)
            {
                throw new ArgumentNullException(nameof(address));
            }
            var file = Path.Combine(Path.GetDirectoryName(typeof(Geocoding).Assembly.Location), "places.txt");
            return Task.Run<IEnumerable<Location>>(() => File.ReadAllLines(file)
                .Where(l => !l.StartsWith("#"))
                .Select(l => l.Split(','))
                .Where(p => p.Length == 3 && address.IndexOf(p[0].Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(p => new Location(double.Parse(p[1], CultureInfo.InvariantCulture), double.Parse(p[2], CultureInfo.InvariantCulture)))
                .ToList());
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
