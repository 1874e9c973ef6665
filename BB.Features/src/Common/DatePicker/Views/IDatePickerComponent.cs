/*
 * Date picker made of day, month and year sections. Each section gets a data model and a view
 * binding, raises ValueSelected with the chosen int, and reports whether its last value is
 * selected.
 */
using System;
using BB.Features.Common.DatePicker.Models;
using Monosyne.MVC;

namespace BB.Features.Common.DatePicker.Views
{
    public interface IDatePickerComponent
    {
        IDatePickerSectionComponent Day { get; }
        IDatePickerSectionComponent Month { get; }
        IDatePickerSectionComponent Year { get; }
    }

    public interface IDatePickerSectionComponent
    {
        event Action<int> ValueSelected;
        bool IsLastValueSelected { get; }
        int SelectedValue { get; set; }

        void SetDataModel(DatePickerDataModel model);
        void SetBinding(IDataViewBinding binding);
    }
}
