/*
 * Integer helpers for sizing item grids: a rounded-up column count, a column count chosen by
 * multiples, and an item count padded to fill whole pages.
 */
namespace BB.Features.Inventory
{
        public static class TableParameters
    {
        /// <summary>
        /// Ceiling division: 10 items over 3 rows gives 10 / 3 = 3, and the remainder of 1 raises
        /// it to 4. rows of 0 throws DivideByZeroException.
        /// </summary>
        public static int CalculateColumnsCeiling
        (
            int initialAmount,
            int rows
        )
        {
            var columns = initialAmount / rows;

            if (initialAmount % rows != 0)
            {
                columns++;
            }

            return columns;
        }
        /// <summary>
        /// Steps down from maxColumns to the largest multiple of initialAmount not above it. For 3
        /// and 8 it tries 8, then 7, then 6 and returns 6. When maxColumns is below initialAmount,
        /// it counts down to 0.
        /// </summary>
        public static int CalculateColumnsDividing
        (
            int initialAmount,
            int maxColumns
        )
        {
            var columns = maxColumns;

            while (columns % initialAmount != 0)
            {
                columns--;
            }

            return columns;
        }


        /// <summary>
        /// Rounds up to the next multiple of rows * columns: 10 items in a 2 by 3 grid gives 12,
        /// and an exact multiple is returned unchanged.
        /// </summary>
        public static int CalculateItemsAmountCeiling
        (
            int initialAmount,
            int rows,
            int columns
        )
        {
            var updatedAmount = initialAmount;

            while(updatedAmount % (rows * columns) != 0)
            {
                updatedAmount++;
            }

            return updatedAmount;
        }
    }
}
