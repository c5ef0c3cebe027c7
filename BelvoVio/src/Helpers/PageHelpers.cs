using System;

namespace BelvoVio.Helpers
{
	public static class PageHelpers
	{
		/// <summary>
		/// A hash of the text that is the same on every run and device (unlike string.GetHashCode),
		/// so a category keeps its colour; never negative.
		/// </summary>
		public static int CalculateHash(this string value)
		{
			var hash = 0;
			unchecked
			{
				foreach (var c in value)
				{
					hash = hash * 31 + c;
				}
			}

			return hash & int.MaxValue;
		}
	}
}
