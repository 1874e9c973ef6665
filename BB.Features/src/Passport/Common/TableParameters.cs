/*
 * Integer sizing helpers for laying items out in table pages.
 */
namespace BB.Features.Passport.Common
{
	public static class TableParameters
	{
		/// <summary>
		/// Ceiling division: 10 items over 3 rows gives 4 columns.
		/// </summary>
		public static int CalculateColumnsCeiling(int initialAmount, int rows)
		{
			var columns = initialAmount / rows;
			if(initialAmount % rows != 0)
			{
				columns++;
			}

			return columns;
		}

		/// <summary>
		/// Largest count up to maxColumns that is a multiple of initialAmount: 3 and 10 give 9, and
		/// a max below initialAmount gives 0.
		/// </summary>
		public static int CalculateColumnsDividing(int initialAmount, int maxColumns)
		{
			var columns = maxColumns;
			while (columns % initialAmount != 0)
			{
				columns--;
			}

			return columns;
		}

		/// <summary>
		/// Pads up to whole pages: 10 items on 2x3 pages gives 12.
		/// </summary>
		public static int CalculateItemsAmountCeiling(int initialAmount, int rows, int columns)
		{
			var itemAmount = initialAmount;
			while (itemAmount % (rows * columns) != 0)
			{
				itemAmount++;
			}			

			return itemAmount;
		}
	}
}
