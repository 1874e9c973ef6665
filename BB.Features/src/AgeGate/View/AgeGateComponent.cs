/*
 * Drives one scrolling picker column. It shows the selected entry's text in a text node, moves the
 * selection with the up and down arrow buttons, and raises Changed after each move. Moves stop at
 * either end of the list. Update swaps in a new entry list, such as another month's days, and
 * pulls the selection back inside it.
 */
using System;
using System.Linq;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.AgeGate.View
{
    class AgeGateComponent
    {
        private AgeGateComponentData[] _data;
        /// <summary>
        /// Starts with an empty handler so it can be invoked without subscribers.
        /// </summary>
        public event Action Changed = () => { };
        private readonly MultilineTtfTextNode _displayNode;

        private int _currentIndex;

        public AgeGateComponent(
            AgeGateComponentData[] data,
            MultilineTtfTextNode displayNode,
            ButtonNode arrowUp, 
            ButtonNode arrowDown, 
            int initialIndex)
        {
            _data = data;
            _displayNode = displayNode;
            _currentIndex = initialIndex;

            arrowUp.Clicked += () => {ArrowUpClicked();};
            arrowDown.Clicked += () => {ArrowDownClicked();};

            UpdateDisplay();
        }

        public int Value => _data.ElementAt(_currentIndex).Value;
        private string Text => _data.ElementAt(_currentIndex).Text;
        
        private void UpdateDisplay()
        {
            _displayNode.FitText(Text);
        }
        
        private void ArrowDownClicked()
        {
            if (_currentIndex > 0)
            {
                _currentIndex--;
                UpdateDisplay();
                Changed();
            }
        }

        private void ArrowUpClicked()
        {
            if ((_data.Length -1) > _currentIndex)
            {
                _currentIndex++;
                UpdateDisplay();
                Changed();
            }
        }
        
        public void Update(AgeGateComponentData[] data)
        {
            _data = data;
            // Clamps only when the index is at or past the new last entry. For example, index 30
            // (day 31) with a 28-day list becomes 27. Changed is not raised here.
            if (_currentIndex >= _data.Length - 1)
            {
                _currentIndex = _data.Length - 1;
                UpdateDisplay();
            }
        }
    }
}
