/*
 * One scrolling column of a date picker, built on a TableNode inside the given placeholder. Rows
 * map to values by index = value - FirstValue, and to scroll offsets by Y = index * item height.
 * When a drag ends or an up or down button is pressed, the index is clamped to the range 0 to the
 * model's last available index, the table scrolls there and ValueSelected is raised. Setting
 * SelectedValue moves the list without raising it.
 */
using BB.Features.Common.DatePicker.Models;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using BB.Features.Common.Extension;

namespace BB.Features.Common.DatePicker.Views
{
    internal class DatePickerScrollableSectionComponent : IDatePickerSectionComponent
    {
        // [Fields & Constants]
        // --------------------------------------------------
        private readonly TableNode _tableNode;
        private readonly int _itemHeight;

        private int _currentValue;

        private DatePickerDataModel _dataModel;

        // -------------------------------------------------- 
        // [Constructors & Destructors]
        public DatePickerScrollableSectionComponent(int itemHeight, ContainerNode placeholder, AbstractButtonNode downButton, AbstractButtonNode upButton)
        {
            _itemHeight = itemHeight;

            ScrollBehavior = new BounceableScrollBehavior(placeholder.Game.FramePulse);
            ScrollBehavior.ScrollFinished += OnScrollFinished;

            _tableNode = new TableNode(placeholder.Game, null);
            _tableNode.ViewportSize = placeholder.BoundingRect.Size();
            _tableNode.DefaultRowResizeMode = ResizeMode.HasContent;
            _tableNode.ScrollBehaviour = ScrollBehavior;

            downButton.Clicked += OnDownButtonClicked;
            upButton.Clicked += OnUpButtonClicked;

            placeholder.AddChild(_tableNode);
        }


        // [Events & Properties] 
        // --------------------------------------------------
        public event Action<int> ValueSelected = a => { };

        public BounceableScrollBehavior ScrollBehavior { get; }

        // [Interface Implementations]
        // --------------------------------------------------
        public bool IsLastValueSelected => _dataModel.LastAvailableValue == _currentValue;

        /// <summary>
        /// The setter jumps the offset directly; for example, value 2024 with FirstValue 2020 and
        /// an item height of 40 gives Y = 160.
        /// </summary>
        public int SelectedValue
        {
            get => _currentValue;
            set
            {
                _tableNode.ContentOffset = GetPositionByValue(value);
                _currentValue = value;
            }
        }

        public void SetDataModel(DatePickerDataModel model)
        {
            // A null model stops both scroll behaviours first, so no scroll keeps running on a
            // table without data.
            if (model is null)
            {
                _tableNode.ScrollBehaviour.Cancel();
                _tableNode.ScrollToBehaviour.Cancel();
            }

            _dataModel = model;
            _tableNode.DataModel = model;
        }

        public void SetBinding(IDataViewBinding binding)
        {
            _tableNode.Binding = binding;
        }


        // [Event Handlers]
        // --------------------------------------------------
        private void OnScrollFinished()
        {
            // Snaps to the nearest allowed row once a drag settles, and reports the value at once
            // from the target index rather than after the snap scroll.
            var nearestIndex = GetNearestIndex();
            _tableNode.ScrollTo(GetPositionByIndex(nearestIndex));

            _currentValue = _dataModel.FirstValue + nearestIndex;
            ValueSelected(_currentValue);
        }

        private void OnUpButtonClicked()
        {
            var currentIndex = GetCurrentIndex();
            // Up moves one row toward lower values and smaller offsets, and stops at index 0.
            var index = GetNearestIndex(currentIndex - 1);
            ScrollToIndex(index);
        }

        private void OnDownButtonClicked()
        {
            var currentIndex = GetCurrentIndex();
            // Down moves one row toward higher values, and stops at the last available index.
            var index = GetNearestIndex(currentIndex + 1);
            ScrollToIndex(index);
        }

        private void ScrollToIndex(int index)
        {
            _tableNode.ScrollTo(GetPositionByIndex(index));

            _currentValue = _dataModel.FirstValue + index;
            ValueSelected(_currentValue);
        }

        private int GetNearestIndex()
        {
            var currentIndex = GetCurrentIndex();
            return GetNearestIndex(currentIndex);
        }

        private int GetCurrentIndex()
        {
            // Rounds the offset to the nearest row: Y = 95 with an item height of 40 gives 2.375,
            // so index 2.
            return (int)Math.Round(_tableNode.ContentOffset.Y / _itemHeight);
        }

        /// <summary>
        /// Rows past the last available value can never end up selected. With a last available
        /// index of 2, index 5 becomes 2.
        /// </summary>
        private int GetNearestIndex(int index)
        {
            if (index < 0)
            {
                return 0;
            }
            if (index > _dataModel.LastAvailableIndex)
            {
                return _dataModel.LastAvailableIndex;
            }
            return index;
        }

        private Vector2D GetPositionByValue(int value)
        {
            var index = value - _dataModel.FirstValue;
            return GetPositionByIndex(index);
        }

        private Vector2D GetPositionByIndex(int index)
        {
            return new Vector2D(0, index * _itemHeight);
        }
    }
}
