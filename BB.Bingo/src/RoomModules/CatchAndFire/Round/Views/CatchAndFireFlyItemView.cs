/*
 * Adds a mode state switch to the base fly animation view, using the "fuel" state holder found
 * under the base class's root node.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.Round.Views
{
    internal class CatchAndFireFlyItemView : ModFlyAnimView, ICatchAndFireFlyItemView
    {
        private readonly IControlComponentHolder _itemModeStates;

        public CatchAndFireFlyItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _itemModeStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("fuel");
        }

        public void SetItemModeState(int modeId)
        {
            // The state name is built from the id: modeId 1 switches to "mode_1".
            _itemModeStates.ToState($"mode_{modeId}");
        }
    }
}
