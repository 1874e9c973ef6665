/*
 * Bingo 90 preview cards switcher that adds a shadow card animation to the shared switcher. The
 * constructor finds and verifies the shadowcard_anim node, and showing the animation switches that
 * node to its show state.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Bingo90.PreviewCards.Views
{
    internal class Bingo90PreviewCardsSwitcherView : PreviewCardsSwitcherView, IBingo90PreviewCardsSwitcherView
    {
        private readonly Monosyne.Scene.Components.IControlComponentHolder _shadowCardAnimStates;

        public Bingo90PreviewCardsSwitcherView(InputManager inputManager, ContainerNode rootNode, IHierarchicContentManager contentManager) : base(inputManager, rootNode, contentManager)
        {
            _shadowCardAnimStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("shadowcard_anim");
        }

        public void ShowShadowCardAnimation() => _shadowCardAnimStates.ToState("show");
    }
}
