/*
 * Drives a three-column day, month and year picker. It fills each column's data model from the
 * view model's initial date, final date and start year, binds the columns to item and padding
 * views, and sets the initial selection. Once started it listens to the month and year columns,
 * and each new choice rebuilds the month and day ranges so that nothing past the final date stays
 * selectable, clamping any selection that fell outside. OnStop removes those handlers, and
 * OnDispose clears the models and bindings.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Common.DatePicker.Models;
using BB.Features.Common.DatePicker.Views;
using BB.UI.ModelView;
using Monosyne.MVC;
using System;
using BB.Features.Common.Extension;

namespace BB.Features.Common.DatePicker
{
    public class DatePickerController : ControllerBase
    {
        // [Fields & Constants] 
        // --------------------------------------------------
        private const int MinDayValue = 1;
        private const int MinMonthValue = 1;
        private const int MaxMonthValue = 12;
        private const int ItemViewMultiplyFactor = 6;
        private const int PaddingViewMultiplyFactor = 1;

        /// <summary>
        /// Shared by every method here: the view model supplies the dates and view paths, and the
        /// component exposes the Day, Month and Year sections.
        /// </summary>
        private readonly Parameters _parameters;
        private readonly IUiFactory _uiFactory;

        // [Constructors] 
        // --------------------------------------------------
        public DatePickerController(Parameters parameters, IUiFactory uiFactory)
        {
            _parameters = parameters;
            _uiFactory = uiFactory;
        }

        // [Overrides] 
        // --------------------------------------------------
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            Setup();
        }

        protected sealed override void OnStart()
        {
            var component = _parameters.Component;
            // Only month and year are watched, because the day range depends on them alone.
            component.Month.ValueSelected += OnNewDateSelected;
            component.Year.ValueSelected += OnNewDateSelected;
        }

        protected sealed override void OnStop()
        {
            var component = _parameters.Component;
            // Mirrors OnStart; without it a stopped controller would still react to month and year
            // changes.
            component.Month.ValueSelected -= OnNewDateSelected;
            component.Year.ValueSelected -= OnNewDateSelected;
        }

        protected override void OnDispose()
        {
            TearDown();
        }


        // [Methods - private] 
        // --------------------------------------------------
        private void OnNewDateSelected(int a)
        {
            var component = _parameters.Component;

            // Uses the month that was selected before the clamping below.
            var newDaysInMonthValue = DateTime.DaysInMonth(component.Year.SelectedValue, component.Month.SelectedValue);
            var finalDate = _parameters.ViewModel.FinalDate;

            var newMonthDataModel = new DatePickerDataModel(MinMonthValue, MaxMonthValue);
            // Only the final year cuts months off. With a final date of 2024-03-15 and 2024
            // selected, the last available month becomes 3 and a selected month 5 is pulled back
            // to 3.
            if (component.Year.IsLastValueSelected)
            {
                newMonthDataModel.LastAvailableValue = finalDate.Month;
            }
            if (component.Month.SelectedValue > newMonthDataModel.LastAvailableValue)
            {
                component.Month.SelectedValue = newMonthDataModel.LastAvailableValue;
            }
            // Set before the day check so that Month.IsLastValueSelected compares against this new
            // month limit, not the previous one.
            component.Month.SetDataModel(newMonthDataModel);

            var newDayValue = new DatePickerDataModel(MinDayValue, newDaysInMonthValue);
            // Days are cut only when both year and month are the last ones. Continuing the
            // example, with March 2024 selected the last available day becomes 15 and a selected
            // day 20 becomes 15.
            if (component.Year.IsLastValueSelected && component.Month.IsLastValueSelected)
            {
                newDayValue.LastAvailableValue = finalDate.Day;
            }
            if (component.Day.SelectedValue > newDayValue.LastAvailableValue)
            {
                component.Day.SelectedValue = newDayValue.LastAvailableValue;
            }
            component.Day.SetDataModel(newDayValue);
        }

        /// <summary>
        /// When the view model reports the last available month as picked, the day and month ranges
        /// are limited by the final date, but only where that falls before the natural end of the
        /// range.
        /// </summary>
        private void Setup()
        {
            var viewModel = _parameters.ViewModel;

            var initDate = viewModel.InitialDate;
            var finalDate = viewModel.FinalDate;

            var minDayValue = MinDayValue;
            var daysInMonthValue = DateTime.DaysInMonth(initDate.Year, initDate.Month);
            var maxDayValue = daysInMonthValue;
            var lastAvailableDay = maxDayValue;
            var dayDataModel = new DatePickerDataModel(minDayValue, maxDayValue);
            if (viewModel.IsLastAvailableMonthPicked && finalDate.Day < daysInMonthValue)
            {
                lastAvailableDay = finalDate.Day;
                dayDataModel.LastAvailableValue = lastAvailableDay;
            }

            var minMonthValue = MinMonthValue;
            var maxMonthValue = MaxMonthValue;
            var lastAvailableMonth = maxMonthValue;
            var monthDataModel = new DatePickerDataModel(minMonthValue, maxMonthValue);
            if (viewModel.IsLastAvailableMonthPicked && finalDate.Month < MaxMonthValue)
            {
                lastAvailableMonth = finalDate.Month;
                monthDataModel.LastAvailableValue = lastAvailableMonth;
            }

            var minYearValue = viewModel.StartYear;
            // The second argument here is the number of years: StartYear 2020 and a final year of
            // 2024 give 5. For day and month, which start at 1, this number equals the largest
            // value.
            var yearsBetweenDates = finalDate.Year - minYearValue + 1;
            var yearDataModel = new DatePickerDataModel(minYearValue, yearsBetweenDates);

            var component = _parameters.Component;

            // Models go in before the SelectedValue assignments below, because the shown section
            // component turns a value into a scroll offset through its model's FirstValue.
            component.Day.SetDataModel(dayDataModel);
            component.Month.SetDataModel(monthDataModel);
            component.Year.SetDataModel(yearDataModel);

            SetBinding(component.Day);
            SetBinding(component.Month);
            SetBinding(component.Year);

            // Assigning SelectedValue only positions the list; the shown section component does
            // not raise ValueSelected for it.
            component.Day.SelectedValue = initDate.Day;
            component.Month.SelectedValue = initDate.Month;
            component.Year.SelectedValue = initDate.Year;
        }

        /// <summary>
        /// Counterpart of Setup, run from OnDispose. A null model also makes the shown section
        /// component cancel any scrolling in progress.
        /// </summary>
        private void TearDown()
        {
            var component = _parameters.Component;

            component.Day.SetDataModel(null);
            component.Month.SetDataModel(null);
            component.Year.SetDataModel(null);

            component.Day.SetBinding(null);
            component.Month.SetBinding(null);
            component.Year.SetBinding(null);
        }

        /// <summary>
        /// Each section gets a binding of its own, mapping item view models to DatePickerItemView
        /// and padding view models to DatePickerPaddingView.
        /// </summary>
        private void SetBinding(IDatePickerSectionComponent component)
        {
            var tableNodeBinding = new TableNodeBindingBuilder()
                .Add<DatePickerItemViewModel, DatePickerItemView>(CreateItemView, ItemViewMultiplyFactor)
                .Add<DatePickerPaddingViewModel, DatePickerPaddingView>(CreatePaddingView, PaddingViewMultiplyFactor)
                .Build();

            component.SetBinding(tableNodeBinding);
        }

        private DatePickerItemView CreateItemView()
        {
            return _uiFactory.Create<DatePickerItemView>(_parameters.ViewModel.ItemViewPath);
        }

        private DatePickerPaddingView CreatePaddingView()
        {
            return _uiFactory
                .Create<DatePickerPaddingView>(_parameters.ViewModel.PaddingViewPath);
        }


        // [Nested & Event Classes] 
        // --------------------------------------------------
        public sealed class Parameters
        {
            public readonly DatePickerViewModel ViewModel;

            public readonly IDatePickerComponent Component;

            public Parameters(DatePickerViewModel viewModel, IDatePickerComponent component)
            {
                ViewModel = viewModel;
                Component = component;
            }
        }
    }
}
