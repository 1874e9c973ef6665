/*
 * Wraps the pre-round widget container: it finds the minigame_btn_ph placeholder at construction
 * and, once handed a badge view, keeps a reference to it and mounts it under that placeholder.
 * IsActive is exposed as the inverse of the content's Hidden flag.
 */
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal class WomenSoccerPreRoundBffWidgetContainerView : UiControl, IWomenSoccerPreRoundBffWidgetContainerView
    {
        private readonly ContainerNode _placeholder;

        public WomenSoccerPreRoundBffWidgetContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _placeholder = rootNode.FindByIdAndVerify<ContainerNode>("minigame_btn_ph");
        }

        public IWomenSoccerPreRoundBffWidgetView BadgeView { get; private set; }

        public bool IsActive
        {
            get => !Content.Hidden;
            set => Content.Hidden = !value;
        }
        
        /// <summary>
        /// BadgeView stays null until this is called; the container does not build it.
        /// </summary>
        public void SetBadgeView(IWomenSoccerPreRoundBffWidgetView badgeView)
        {
            BadgeView = badgeView;
            _placeholder.AddChild(badgeView);
        }
    }
}
