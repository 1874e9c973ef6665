/*
 * View for the item that flies from a card to the Bee bar; its only addition is a fast-mode switch
 * that moves the "promo_label" control to "on".
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views
{
    internal class BeeBingoAnimationFlyItemView : ModFlyAnimView, IBeeBingoAnimationFlyItemView
    {
        private readonly IControlComponentHolder _boostStates;

        public BeeBingoAnimationFlyItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _boostStates = rootNode.FindById<IControlComponentHolder>("promo_label");
        }

        public void SetFastModeState()
        {
            _boostStates.ToState("on");
        }
    }
}
