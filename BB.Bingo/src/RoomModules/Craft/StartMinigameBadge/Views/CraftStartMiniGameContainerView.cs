/*
 * Container view that hosts one badge view in its "minigame_btn_ph" placeholder and re-raises that
 * badge's Clicked as its own.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.Craft.StartMinigameBadge.Views
{
    internal class CraftStartMiniGameContainerView : UiControl, ICraftStartMiniGameContainerView
    {
        private readonly ContainerNode _placeholder;

        /// <summary>
        /// The empty default handler lets OnBadgeClicked raise this event when nothing has
        /// subscribed.
        /// </summary>
        public event Action Clicked = () => { };
        public ICraftStartMiniGameBadgeView BadgeView { get; private set; }

        public CraftStartMiniGameContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _placeholder = rootNode.FindByIdAndVerify<ContainerNode>("minigame_btn_ph");
        }

        /// <summary>
        /// Each call replaces the previous view and its forwarding handler with the given one.
        /// </summary>
        public void SetBadgeView(ICraftStartMiniGameBadgeView badgeView)
        {
            if (BadgeView != null)
            {
                // Unhooking before removal stops the replaced badge from still raising this
                // container's Clicked.
                BadgeView.Clicked -= OnBadgeClicked;
                _placeholder.RemoveChild(BadgeView);
            }
            BadgeView = badgeView;
            _placeholder.AddChild(BadgeView);
            BadgeView.Clicked += OnBadgeClicked;
        }

        private void OnBadgeClicked()
        {
            Clicked();
        }
    }
}
