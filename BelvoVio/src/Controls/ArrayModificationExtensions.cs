/*
 * Array helpers for generic arrays: MergeArraysInOrder strips nulls from its first two inputs,
 * joins them in order, appends the optional third array as given, and caps the result at nine
 * elements through ClipArrayToSize; ClipHeadFromArray drops the first element.
 */
using System.Linq;

namespace BelvoVio.Controls
{
	public static class ArrayModificationExtensions
	{
		public static T[] MergeArraysInOrder<T>(T[] first, T[] next, T[] last = null) {
			first = RemoveNullElements<T>(first);
			next = RemoveNullElements<T>(next);
			var mergedArray = new T[first.Length + next.Length];
			var j = 0;
			
			
			foreach (var item in first) {
				mergedArray[j] = item; j++;
			}
			foreach (var item in next) {
				mergedArray[j] = item; j++;
			}
			// The last array is appended without null removal, so any nulls it holds are kept.
			mergedArray = last != null ? mergedArray.Concat (last).ToArray () : mergedArray;
			// Example: five plus six non-null items make eleven, clipped to the first nine.
			return ClipArrayToSize (mergedArray, 9);
		}

		public static T[] RemoveNullElements<T> (T[] array) {
			var nonNullElements = 0;
			foreach (var element in array) {
				if (element != null)
					nonNullElements ++;
			}
			
			var noNulls = new T[nonNullElements];
			
			var j = 0;
			foreach (var element in array) {
				if (element != null && noNulls.Length > j) {
					noNulls[j] = element;
					j++;
				}
			}
			
			return noNulls;
		}

		public static T[] ClipArrayToSize<T> (T[] arrayToClip, int size)
		{
			// Shorter arrays return the same instance; others are copied.
			if (arrayToClip.Length < size)
				return arrayToClip;
			
			var desiredArray = new T[size];
			
			for (var i =0; i< desiredArray.Length; i++) {
				desiredArray [i] = arrayToClip [i];
			}
			return desiredArray;
		}	

		public static T[] ClipHeadFromArray<T> (T[] array)
		{
			if (array.Length == 0)
				return array;
			
			var newArray = new T[array.Length - 1];
			
			for (var i =0; i< newArray.Length; i++) {
				newArray [i] = array [i + 1];
			}
			return newArray;
		}	
	}
}
