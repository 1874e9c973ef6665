/*
 * Hosts the mini-game badge inside a placeholder node of the container layout. BadgeView stays
 * null until SetBadgeView runs, which the views factory does before returning the container.
 * IsActive maps directly onto the root content's Hidden flag.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge.Views
{
    internal class ScratchCardsMiniGameContainerView : UiControl, IScratchCardsMiniGameContainerView
    {
        private readonly ContainerNode _placeholder;
        private IScratchCardsStartMiniGameView _badgeView;

        public ScratchCardsMiniGameContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _placeholder = rootNode.FindById<ContainerNode>("minigame_btn_ph");
        }

        public bool IsActive
        {
            get => Content.Hidden == false;
            set => Content.Hidden = !value;
        }

        public IScratchCardsStartMiniGameView BadgeView => _badgeView;

        public void SetBadgeView(IScratchCardsStartMiniGameView badgeView)
        {
            _badgeView = badgeView;
            // The badge becomes a child of the placeholder, so the container layout positions it.
            _placeholder.AddChild(badgeView);
        }
    }
}
