/*
 * Sets a one-by-one description table with at most 1000 columns.
 */
namespace BB.Features.Inventory.CollectionItems.Description
{
	public static class Constants
	{
		public const int Rows = 1;
		public const int Columns = 1;
		public const int MaxColumns = 1000;
	}
}
