/*
 * Fixes the achievements table at six rows by one column.
 */
namespace BB.Features.Inventory.Achievements
{
	public static class Constants
	{
		public const int Rows = 6;
		public const int Columns = 1;
	}
}
