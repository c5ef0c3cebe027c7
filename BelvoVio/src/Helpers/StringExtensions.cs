using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using PCLCrypto;
using System.Text;

namespace BelvoVio.Helpers
{
	public static class StringExtensions
	{
		public static bool HasValue(this string value) { return !value.IsNullOrWhitespace(); }

		/// <summary>
		/// Blank, whitespace-only or null text gives 0; any other text must be a plain integer or
		/// int.Parse throws, so " 12 " parses but "abc" does not.
		/// </summary>
		public static int ParseEmptyZero(this string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return 0;
			}

			return int.Parse(value);
		}

		/// <summary>
		/// Get all the string properties in an object that contain a given value
		/// </summary>
		/// <typeparam name="T">Target object type</typeparam>
		/// <param name="obj">the object</param>
		/// <param name="text">the text to find</param>
		/// <param name="comparison">string compare type, default is Ordinal ignore case</param>
		/// <returns></returns>
		public static IEnumerable<PropertyInfo> PropertiesThatContainText<T>(this T obj, string text, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
		{
			var stringProperties = obj.GetType().GetProperties()
				.Where(p => p.PropertyType == typeof(string) && p.CanRead);

			foreach (var p in stringProperties)
			{
				// A readable string property holding null is skipped, as it contains no text.
				if (((string)p.GetValue(obj))?.Contains(text, comparison) == true)
					yield return p;
			}
		}


		/// <summary>
		/// Returns the MD5 digest of the UTF-8 bytes as Base64, always 24 characters since MD5
		/// yields 16 bytes.
		/// </summary>
		public static string ComputeHash(this string toHash)
		{
			var hasher = WinRTCrypto.HashAlgorithmProvider.OpenAlgorithm(HashAlgorithm.Md5);
			var bytes = Encoding.UTF8.GetBytes(toHash);
			return WinRTCrypto.CryptographicBuffer.EncodeToBase64String(hasher.HashData(bytes));
		}

		/// <summary>
		/// Only the first character is upper-cased; the rest keep their case, so "hELLO" becomes
		/// "HELLO".
		/// </summary>
		public static string Capitalize(this string input)
		{
			if (input == string.Empty)
				return input;

			var s = input[0].ToString().ToUpper();
			if (input.Length > 1)
				s += input.Substring(1);

			return s;
		}
	}
}
