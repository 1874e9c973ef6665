/*
 * Container view that hosts a badge view in its "minigame_btn_ph" placeholder. It forwards the
 * timer, the item count and the click to that badge. SetBadgeView must be called before
 * TimerComponent or SetColoringItems is used, because both read the badge.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Coloring.StartMiniGameBadge.Views
{
    internal class ColoringStartMiniGameContainerView : UiControl, IColoringStartMiniGameContainerView
    {
        private readonly ContainerNode _placeholder;

        private IColoringStartMiniGameBadgeView _badgeView;

        /// <summary>
        /// Starts with an empty handler, so the forwarding lambda can raise it even when nobody is
        /// subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public ColoringStartMiniGameContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _placeholder = rootNode.FindById<ContainerNode>("minigame_btn_ph");
        }

        public ITimerCountdownComponent TimerComponent => _badgeView.TimerComponent;
        
        public void SetColoringItems(int coloringItems) => _badgeView.SetColoringItems(coloringItems);
        
        /// <summary>
        /// Adds the badge under the placeholder and relays its clicks. Calling this again would add
        /// another child and another relay while replacing the stored reference.
        /// </summary>
        public void SetBadgeView(IColoringStartMiniGameBadgeView badgeView)
        {
            _badgeView = badgeView;
            _placeholder.AddChild(_badgeView);
            _badgeView.Clicked += () => Clicked();
        }

    }
}
