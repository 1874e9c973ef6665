/*
 * The container view finds its "minigame_btn_ph" node once, in the constructor. SetBadgeView
 * stores the badge and makes it a child of that node. BadgeView returns null until SetBadgeView
 * has been called.
 */
using BB.Assets;
using BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge.Views
{
    public class StartMiniGameBadgeContainerView : UiControl, IStartMiniGameBadgeContainerView
    {
        private readonly ContainerNode _placeholder;
        private IStartMiniGameBadgeView _badgeView;

        public StartMiniGameBadgeContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _placeholder = rootNode.FindById<ContainerNode>("minigame_btn_ph");
        }

        public IStartMiniGameBadgeView BadgeView => _badgeView;

        public void SetBadgeView(IStartMiniGameBadgeView badgeView)
        {
            _badgeView = badgeView;
            _placeholder.AddChild(badgeView);
        }
    }
}
