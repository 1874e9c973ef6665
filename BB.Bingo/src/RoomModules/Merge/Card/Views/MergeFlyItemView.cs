/*
 * Flying merge-item animation view. It picks which item graphic flies and raises FlightStarted
 * when the "item_fly" node emits its "flyOut" event.
 */
using System;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal class MergeFlyItemView : ModFlyAnimView, IMergeFlyItemView
    {
        /// <summary>
        /// Starts with an empty handler, so it can be raised with no null check even without
        /// subscribers.
        /// </summary>
        public event Action FlightStarted = () => { };


        private readonly IControlComponentHolder _itemStates;

        public MergeFlyItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _itemStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("merge_items");

            var itemFlyNode = _rootNode.FindByIdAndVerify<ContainerNode>("item_fly");
            itemFlyNode.AddEventHandler("flyOut", _ => FlightStarted());
        }

        public void SetupType(int itemIndex)
        {
            // The index maps to the state name, so 2 selects "item_2".
            _itemStates.ToState($"item_{itemIndex}");
        }
    }
}
