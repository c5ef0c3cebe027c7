// Stand-in for Xamarin.Essentials (its served build throws on every call): called members only.
// The device's geocoder is the service at the GEOCODER_URL environment variable, asked as
// {GEOCODER_URL}?format=json&q={address} and answering a JSON array of places with "lat" and
// "lon" (the Nominatim search format). Without it the device has no geocoder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geocoding
    {
        public static async Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            if (address == null)
            {
                throw new ArgumentNullException(nameof(address));
            }
            var geocoder = Environment.GetEnvironmentVariable("GEOCODER_URL");
            if (string.IsNullOrEmpty(geocoder))
            {
                throw new FeatureNotSupportedException("This device has no geocoder (GEOCODER_URL is not set)");
            }

            using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) })
            {
                var json = await http.GetStringAsync(geocoder + "?format=json&q=" + Uri.EscapeDataString(address)).ConfigureAwait(false);
                var locations = new List<Location>();
                using (var doc = JsonDocument.Parse(json))
                {
                    foreach (var place in doc.RootElement.EnumerateArray())
                    {
                        locations.Add(new Location(Coordinate(place.GetProperty("lat")), Coordinate(place.GetProperty("lon"))));
                    }
                }
                return locations;
            }
        }

        private static double Coordinate(JsonElement value)
        {
            return value.ValueKind == JsonValueKind.String
                       ? double.Parse(value.GetString(), CultureInfo.InvariantCulture)
                       : value.GetDouble();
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
