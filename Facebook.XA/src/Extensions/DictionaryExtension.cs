/*
 * Copies every key and value of a read-only string dictionary into a new Android Bundle as
 * strings. An empty dictionary gives an empty bundle.
 */
using System.Collections.Generic;
using Android.OS;

namespace Facebook.XA.Extensions
{
	internal static class DictionaryExtension
	{
		public static Bundle ToBundle(this IReadOnlyDictionary<string, string> @this)
		{
			var result = new Bundle();
			foreach (var kvp in @this)
			{
				result.PutString(kvp.Key, kvp.Value);
			}

			return result;
		}
	}
}
