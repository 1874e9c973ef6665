/*
 * .NET numeric format with group separators and no decimals, e.g. 1234567 becomes "1,234,567".
 */
namespace BB.MonosyneExt
{
	public class FormatConstants
	{
		public const string CommaSeparated = "#,0";
	}
}
