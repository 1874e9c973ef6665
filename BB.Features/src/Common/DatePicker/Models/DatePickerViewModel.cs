/*
 * Immutable settings for a date picker: the start year, the final and initial dates, and the view
 * paths for item and padding rows. It also checks whether the initial date falls in the final
 * date's year or month.
 */
namespace BB.Features.Common.DatePicker.Models
{
    using System;

    public class DatePickerViewModel
    {
        public readonly int StartYear;
        public readonly DateTime FinalDate;
        public readonly DateTime InitialDate;

        public readonly string ItemViewPath;
        public readonly string PaddingViewPath;

        public DatePickerViewModel(
            int startYear,
            DateTime finalDate,
            DateTime initialDate,
            string itemViewPath,
            string paddingViewPath)
        {
            StartYear = startYear;
            FinalDate = finalDate;
            InitialDate = initialDate;

            ItemViewPath = itemViewPath;
            PaddingViewPath = paddingViewPath;
        }

        public bool IsLastAvailableYearPicked => InitialDate.Year == FinalDate.Year;

        public bool IsLastAvailableMonthPicked
        {
            get
            {
                // The year is checked first, so when the years differ the result is false. The
                // same month in an earlier year, such as March 2020 against March 2021, doesn't
                // count.
                return IsLastAvailableYearPicked
                    ? InitialDate.Month == FinalDate.Month
                    : IsLastAvailableYearPicked;
            }
        }
    }
}
