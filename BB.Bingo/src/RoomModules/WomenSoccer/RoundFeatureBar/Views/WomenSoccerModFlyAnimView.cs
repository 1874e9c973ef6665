/*
 * Extends the common mod fly animation view with a boost look. SetBoostState switches the
 * "item_fly" states between "boost" and "no_boost".
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar.Views
{
    internal class WomenSoccerModFlyAnimView : ModFlyAnimView, IWomenSoccerModFlyAnimView
    {
        private readonly IControlComponentHolder _boostStates;

        public WomenSoccerModFlyAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _boostStates = rootNode.FindById<IControlComponentHolder>("item_fly");
        }

        public void SetBoostState(bool isBoostActive)
        {
            _boostStates.ToState(isBoostActive ? "boost" : "no_boost");
        }
    }
}
