/*
 * Drives the item that flies from the mode-selection area into the side widget. It switches the
 * item's look per mode, plays the "start" state, and reports the length of the "idle" state as the
 * flight duration. It raises ChangeModeRequired when the scene fires "changeModeRequired" on the
 * "item_fly" node, which lets the controller switch the widget's mode during the flight.
 */
using System;
using System.Threading.Tasks;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget.Views
{
    internal class WomenSoccerPreRoundModeSelectionFlyItemView : ModFlyAnimView, IWomenSoccerPreRoundModeSelectionFlyItemView
    {
        private readonly IControlComponentHolder _flyItemStates;

        public event Action ChangeModeRequired = delegate{};

        public WomenSoccerPreRoundModeSelectionFlyItemView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _flyItemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_fly");
            // The same "item_fly" node is both the state holder and the event source.
            // ChangeModeRequired starts as an empty delegate, so raising it with no subscriber
            // does nothing.
            rootNode.FindByIdAndVerify<ContainerNode>("item_fly")
                .AddEventHandler("changeModeRequired", _ => ChangeModeRequired());
        }
        
        public float FlyItemDurationMs => _flyItemStates.FindStateDuration("idle");

        public void SetMode(int modeIndex)
        {
            // The state name is "mode" plus the index with no separator; for example, index 2
            // gives "mode2".
            _flyItemStates.ToState($"mode{modeIndex}");
        }

        public Task ShowAsync()
        {
            return _flyItemStates.ToStateAsync("start");
        }
    }
}
