/*
 * Immutable row data for the info table: column, title, amount and highlight flag; ColumnType
 * decides which DailyBonusInfoTableModel column holds it.
 */
namespace BB.Features.DailyBonus.Models
{
    public class DailyBonusInfoViewModel
    {
        public readonly DailyBonusInfoColumnType ColumnType;
        public readonly string Title;
        public readonly long Amount;
        public readonly bool Highlight;

        public DailyBonusInfoViewModel(
            DailyBonusInfoColumnType columnType,
            string title,
            long amount,
            bool highlight = false)
        {
            ColumnType = columnType;
            Title = title;
            Amount = amount;
            Highlight = highlight;
        }
    }
}
