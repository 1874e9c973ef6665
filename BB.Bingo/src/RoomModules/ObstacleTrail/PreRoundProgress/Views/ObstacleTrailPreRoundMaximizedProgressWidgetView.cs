/*
 * A popup that hosts a horizontally scrolling trail of content views. The constructor builds a
 * scroll area the size of "race_container" and links it to the scroll bar and background progress
 * bar. It also indexes the tier-reward and tool components by number, starting from 1. SetContent
 * lays the elements out left to right and fixes the content width. SetupProgress then scrolls so
 * that a given view sits at a chosen fraction of the viewport. From then on, user scrolling moves
 * the content through OnScroll. ShowAsync and HideAsync play the "roll_btn" states and are driven
 * by the popup behavior.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Nodes;
using JetBrains.Annotations;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal class ObstacleTrailPreRoundMaximizedProgressWidgetView : Popup<bool>,
        IObstacleTrailPreRoundMaximizedProgressWidgetView
    {
        [NotNull] private readonly ContainerNode _contentContainer;
        [NotNull] private readonly ContainerNode _widgetContainer;
        [NotNull] private readonly ContainerNode _backgroundContainer;
        /// <summary>
        /// Kept as a field so that SetupScrollBehaviour can tune damping and resistance after
        /// construction.
        /// </summary>
        [NotNull] private readonly BounceableScrollBehavior _scrollBehavior;
        [NotNull] private readonly ProgressScrollAreaNode _mapScrollAreaNode;
        /// <summary>
        /// The component found at "roll_btn", whose "unwrap" and "wrap" states are played by
        /// ShowAsync and HideAsync.
        /// </summary>
        [NotNull] private readonly IControlComponentHolder _popupStates;
        /// <summary>
        /// Keys start at 1: the first node found for "tier_{0}" from index 1 is stored under key 1,
        /// matching the numbers passed to GetTierRewardsComponent.
        /// </summary>
        [NotNull] private readonly Dictionary<int, IObstacleTrailPreRoundMaximizedTierRewardsComponent>
            _tierRewardsComponentsMap;
        [NotNull] private readonly Dictionary<int, IObstacleTrailPreRoundMaximizedToolComponent> _toolComponentsMap;

        public ObstacleTrailPreRoundMaximizedProgressWidgetView([NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _contentContainer = rootNode.FindByIdAndVerify<ContainerNode>("content_container");
            _widgetContainer = _rootNode.FindByIdAndVerify<ContainerNode>("race_container");
            _backgroundContainer = rootNode.FindByIdAndVerify<ContainerNode>("bg_container");

            // The scroll area gets the viewport's size now; its content size is set later by
            // SetContent.
            var widgetSize = _widgetContainer.BoundingRect.Size();
            _mapScrollAreaNode = new ProgressScrollAreaNode(_rootNode.Game, widgetSize)
            {
                BoundingRect = new Rectangle(widgetSize),
            };
            _mapScrollAreaNode.HorizontalBar = rootNode.FindByIdAndVerify<SpriteScrollBarNode>("scroll_bar");
            _mapScrollAreaNode.HProgressNode = rootNode.FindByIdAndVerify<ProgressBarNode>("bg_progress");

            _scrollBehavior = new BounceableScrollBehavior(_rootNode.Game.FramePulse);
            _mapScrollAreaNode.ScrollBehaviour = _scrollBehavior;
            _widgetContainer.AddChild(_mapScrollAreaNode);

            // Subscribed for the popup's lifetime and removed in OnDispose.
            _mapScrollAreaNode.Scroll += OnScroll;
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("roll_btn");

            // Each node found is stored under its array position plus one, so tier and tool
            // numbers are 1-based.
            var tierRewardsComponentsNodes = rootNode.FindByIndexFormat<ControlNode>("tier_{0}", 1).ToArray();
            _tierRewardsComponentsMap =
                new Dictionary<int, IObstacleTrailPreRoundMaximizedTierRewardsComponent>(tierRewardsComponentsNodes
                    .Length);
            for (var index = 0; index < tierRewardsComponentsNodes.Length; index++)
            {
                _tierRewardsComponentsMap.Add(index + 1,
                    new ObstacleTrailPreRoundMaximizedTierRewardsComponent(tierRewardsComponentsNodes[index]));
            }

            var toolComponentsNodes = rootNode.FindByIndexFormat<ContainerNode>("tool_{0}", 1).ToArray();
            _toolComponentsMap =
                new Dictionary<int, IObstacleTrailPreRoundMaximizedToolComponent>(toolComponentsNodes.Length);
            for (var index = 0; index < toolComponentsNodes.Length; index++)
            {
                _toolComponentsMap.Add(index + 1,
                    new ObstacleTrailPreRoundMaximizedToolComponent(toolComponentsNodes[index]));
            }

            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
        }

        public void SetupScrollBehaviour(float damping, float resistance)
        {
            _scrollBehavior.Damping = damping;
            _scrollBehavior.Resistance = resistance;
        }

        /// <summary>
        /// Elements are placed end to end with no gap. Widths 300, 200 and 400 give X positions 0,
        /// 300 and 500 and a content width of 900.
        /// </summary>
        public void SetContent(IReadOnlyList<IContentView> contentElementViews)
        {
            var elementOffset = 0f;

            foreach (var contentElementView in contentElementViews)
            {
                contentElementView.Content.TransformModel.PositionX = elementOffset;
                _contentContainer.AddChild(contentElementView);

                elementOffset += contentElementView.Content.BoundingRect.Width;
            }

            // The width is truncated to int. The scroll content then uses that width with the
            // viewport's height, so the extra room to scroll is horizontal only.
            _contentContainer.BoundingRect.Width = (int) elementOffset;
            _mapScrollAreaNode.ContentSize =
                new Size(_contentContainer.BoundingRect.Width, _widgetContainer.BoundingRect.Height);
        }

        public void SetBackground(IContentView background)
        {
            _backgroundContainer.AddChild(background);
        }

        /// <summary>
        /// The scroll fraction puts the view at characterOffsetRatio of the viewport width. For
        /// example, with content 900, viewport 400, the view at X 600 and ratio 0.25, the code
        /// takes 600 − 100 = 500, clamps it to 0..500 and divides by 500, giving 1.0. SetContent
        /// must run first, because the width difference is read from the laid-out content.
        /// </summary>
        public void SetupProgress(IContentView characterView, float characterOffsetRatio)
        {
            var deltaWidth = _contentContainer.BoundingRect.Width - _widgetContainer.BoundingRect.Width;
            var scrollProgress =
                MathHelper.Clamp(
                    characterView.Content.CalculateRelativePosition(_contentContainer).X -
                    _widgetContainer.BoundingRect.Width * characterOffsetRatio,
                    0f, deltaWidth) / deltaWidth;
            // Both the scroll area's progress and the content offset are set, so the bar and the
            // visible content agree before any user scroll.
            _mapScrollAreaNode.HProgress = scrollProgress;

            SetContentOffset(scrollProgress);
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("unwrap");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("wrap");
        }

        public IObstacleTrailPreRoundMaximizedTierRewardsComponent GetTierRewardsComponent(int tierNumber)
        {
            // The Dictionary indexer throws KeyNotFoundException for a number with no matching
            // node; valid keys start at 1.
            return _tierRewardsComponentsMap[tierNumber];
        }

        public IObstacleTrailPreRoundMaximizedToolComponent GetToolComponent(int toolNumber)
        {
            return _toolComponentsMap[toolNumber];
        }

        protected override void OnDispose()
        {
            // Unsubscribes before base disposal so the scroll area no longer calls back into this
            // popup.
            _mapScrollAreaNode.Scroll -= OnScroll;

            base.OnDispose();
        }

        /// <summary>
        /// The first value is used as the progress fraction for SetContentOffset; the second is
        /// ignored.
        /// </summary>
        private void OnScroll(float value, float _)
        {
            SetContentOffset(value);
        }

        /// <summary>
        /// The offset is minus the progress times the overflow width. Progress 0.4 with content 900
        /// and viewport 400 moves the content to X −200, so 0 shows the left edge and 1 the right
        /// edge.
        /// </summary>
        private void SetContentOffset(float progressValue)
        {
            _contentContainer.TransformModel.PositionX = -progressValue *
                                                         (_contentContainer.BoundingRect.Width -
                                                          _widgetContainer.BoundingRect.Width);
        }
    }
}
