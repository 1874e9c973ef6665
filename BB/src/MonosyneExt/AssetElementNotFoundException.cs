/*
 * Exception whose message names the asset element that was not found.
 */
using System;

namespace BB.MonosyneExt
{
	public class AssetElementNotFoundException : Exception
	{
		public AssetElementNotFoundException(string elementName) : base($"Element '{elementName}' could not be found.")
		{
		}
	}
}
