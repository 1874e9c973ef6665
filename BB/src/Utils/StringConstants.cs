/*
 * Exposes the platform's line separator as a single shared static field.
 */
using System;

namespace BB.Utils
{
	public class StringConstants
	{
		public static readonly String NewLine = System.Environment.NewLine;
	}
}
