/*
 * Drives one panel slot. SetupItem fixes how many merge icons the slot holds and its type,
 * ShowMergedIcon lights one more icon per call, and HideMergedIcons rolls the counter back by one
 * full set.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal class MergeCardPanelItemComponent : IMergeCardPanelItemComponent
    {
        private readonly IControlComponentHolder _itemStates;
        private readonly IControlComponentHolder _iconStates;

        private int _itemCount;
        private int _itemCounter;
        

        public MergeCardPanelItemComponent(ContainerNode rootNode, int index)
        {
            _itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>($"symbol_{index}");
            _iconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("show_merge");
        }


        public void SetupItem(int itemCount, int typeIndex)
        {
            _itemCount = itemCount;

            StateUtils.ToState(_itemStates, $"item_{itemCount}");
            StateUtils.ToState(_itemStates, $"type_{typeIndex}");
        }

        public void ShowMergedIcon()
        {
            _itemCounter++;

            // Counts past the capacity are kept but change no state. With a count of 3, five calls
            // show highlight_1 to highlight_3 and leave the counter at 5.
            if (_itemCounter <= _itemCount && _itemCounter > 0)
            {
                StateUtils.ToState(_iconStates, $"highlight_{_itemCounter}");
            } 
        }

        public void HideMergedIcons()
        {
            _itemCounter -= _itemCount;

            // The index is clamped to 0..count. A counter of 5 with a count of 3 drops to 2 and
            // shows highlight_2. A counter of 2 drops to -1 and shows highlight_0.
            var stateIndex = _itemCounter > _itemCount
                ? _itemCount
                : _itemCounter >= 0
                ? _itemCounter
                : 0;
            StateUtils.ToState(_iconStates, $"highlight_{stateIndex}");
        }
    }
}
