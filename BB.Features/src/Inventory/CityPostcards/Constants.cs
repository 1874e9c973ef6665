/*
 * Sets a two-by-three postcard grid: six per page, so indices run from zero to five.
 */
namespace BB.Features.Inventory.CityPostcards
{
	public static class Constants
	{
		public const int Rows = 2;
		public const int Columns = 3;

		public const int ItemsPerPage = 6;
		public const int MaxItemIndexPerPage = ItemsPerPage - 1;
	}
}
