/*
 * Holds one exchange item and its selection flag. The IsSelected setter raises SelectedChanged on
 * every assignment, even when the value does not change. RequestSelection only raises
 * SelectionRequested, so a listener decides whether to set IsSelected.
 */
using System;
using BB.Features.Joker.Communication;

namespace BB.Features.Joker.Views.Items.Data
{
    internal class JokerItemViewModel
    {
        private bool _isSelected = false;
        
        public readonly JokerExchangeItemModel ItemInfo;

        public JokerItemViewModel(JokerExchangeItemModel itemInfo)
        {
            ItemInfo = itemInfo;
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<JokerItemViewModel> SelectionRequested = a => { };

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                SelectedChanged(value);
            }
        }

        public event Action<bool> SelectedChanged = a => { };

        public void RequestSelection()
        {
            SelectionRequested(this);
        }
    }
}
