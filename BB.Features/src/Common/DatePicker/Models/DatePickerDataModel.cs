/*
 * Single-column table model for a date picker list. It holds a run of consecutive integer values
 * framed by one padding row above and one below. Values beyond LastAvailableValue are still listed
 * but are flagged unavailable.
 */
namespace BB.Features.Common.DatePicker.Models
{
    using Monosyne.MVC;

    public class DatePickerDataModel : AbstractTableModel
    {
        /// <summary>
        /// One padding row at the top and one at the bottom.
        /// </summary>
        private const int PaddingItemsCount = 2;

        private readonly int _elementsCount;
        private readonly int _itemsCount;

        /// <summary>
        /// Null until set; the getter then falls back to the last item's value.
        /// </summary>
        private int? _lastAvailableValue;

        public readonly int FirstValue;

        public DatePickerDataModel(int firstValue, int itemsCount)
        {
            FirstValue = firstValue;
            _itemsCount = itemsCount;

            _elementsCount = itemsCount + PaddingItemsCount;
        }

        public int LastAvailableValue
        {
            // With FirstValue 1990 and 30 items, the default is 1990 + 30 - 1 = 2019.
            get { return _lastAvailableValue ?? (FirstValue + _itemsCount - 1); }
            set { _lastAvailableValue = value; }
        }

        /// <summary>
        /// This is an index among items, not rows. A last value of 2005 with FirstValue 1990 gives
        /// 15, which sits at row 16 because of the top padding row.
        /// </summary>
        public int LastAvailableIndex => LastAvailableValue - FirstValue;

        public override int RowsCount => _elementsCount;

        public override int ColumnsCount => 1;

        public override object Data(Index index)
        {
            // Row 0 and the last row are padding. With FirstValue 1990 and 30 items there are 32
            // rows, row 1 maps to 1990 and row 30 maps to 2019.
            if (index.Row == 0 || index.Row == RowsCount - 1)
            {
                return new DatePickerPaddingViewModel();
            }

            var value = FirstValue + index.Row - 1;
            // A value equal to LastAvailableValue is still available; only larger values are
            // flagged unavailable.
            return new DatePickerItemViewModel(value <= LastAvailableValue, value);
        }
    }

    class DatePickerItemViewModel
    {
        public readonly bool IsAvailable;
        public readonly int Value;

        public DatePickerItemViewModel(bool isAvailable, int value)
        {
            IsAvailable = isAvailable;
            Value = value;
        }
    }

    internal class DatePickerPaddingViewModel { }
}
