/*
 * Fly-item view for the hidden-items round that adds mode-dependent visual states to the shared
 * mod fly animation view.
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Views
{
    internal class HiddenItemsRoundFlyItemView
        : ModFlyAnimView, IHiddenItemsRoundFlyItemView
    {
        private readonly IControlComponentHolder _modeStates;

        public HiddenItemsRoundFlyItemView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
        }

        /// <summary>
        /// Switches the "modes" node to the state named after the index, so 2 gives "mode_2". The
        /// node is looked up and verified once in the constructor.
        /// </summary>
        public void SetMode(int modeIndex) =>
            _modeStates.ToState($"mode_{modeIndex.ToString()}");
    }
}
