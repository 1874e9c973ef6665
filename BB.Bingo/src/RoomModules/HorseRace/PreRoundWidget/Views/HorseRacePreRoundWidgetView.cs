/*
 * Builds the pre-round horse race widget from a node tree. It finds the unwrap and close buttons,
 * a state holder and the race viewport, and places a horizontally scrolling area with a bounce
 * behavior inside that viewport. The tier view passed to SetMaximizedContent becomes the scroll
 * area's content and sets its size, which SetContentOffset then clamps against.
 * MaximizedBotParticipantComponent reads that view directly, so it must be set first. Collapsing
 * and uncollapsing set the Collapsed flag and switch the state holder between "wrap" and "unwrap",
 * while tier reward components are created on first request and cached per tier.
 */
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomModules.HorseRace.MiniGame.Views;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    class HorseRacePreRoundWidgetView : UiControl, IHorseRacePreRoundWidgetView
    {
        private readonly IControlComponentHolder _widgetStates;
        private readonly ScrollAreaNode _mapScrollAreaNode;
        private readonly AbstractButtonNode _unwrapButton;

        /// <summary>
        /// Starts true and changes only in CollapseAsync and UncollapseAsync. It is set before the
        /// state transition runs, so it shows the requested state even while the returned task is
        /// still pending.
        /// </summary>
        public bool Collapsed { get; private set; }


        /// <summary>
        /// Visible viewport size, captured once in the constructor. It sizes the scroll area and
        /// gives the width used for offset clamping and the screen ratio.
        /// </summary>
        private readonly Size _contentSize;
        private IHorseRacePreRoundTierView _maximizedContentView;

        /// <summary>
        /// Created on the first GetTierRewardComponent call and keyed by tier number.
        /// </summary>
        private Dictionary<int, IHorseRacePreRoundTierRewardComponent> _tiersReward;


        private const float DefaultDamping = 35;
        private const float DefaultResistance = 0;

        public event Action Clicked = () => { };
        public event Action<int> TierRewardComponentClicked = (a) => { };
        public IHorseRaceParticipantComponent MaximizedBotParticipantComponent => _maximizedContentView.BotParticipantComponent;
        public IHorseRacePreRoundMilestoneProgressComponent MilestoneProgressComponent { get; }
        public IHorseRacePreRoundTooltipsComponent TooltipsComponent { get; }
        public IHorseRacePreRoundMinimizedTimerComponent MinimizedTimerComponent { get; }
        public IHorseRacePreRoundMaximizedTimerComponent MaximizedTimerComponent { get; }

        public HorseRacePreRoundWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _widgetStates = _rootNode.FindById<IControlComponentHolder>("roll_btn");
            _unwrapButton = _rootNode.FindById<AbstractButtonNode>("unwrap_btn");
            // Both buttons raise the same Clicked event and neither changes the widget state here,
            // so a handler can read Collapsed to tell which way to switch.
            _unwrapButton.Clicked += () =>
            {
                Clicked();
            };
            var closeButton = _rootNode.FindById<AbstractButtonNode>("close_btn");
            closeButton.Clicked += () =>
            {
                Clicked();
            };
            Collapsed = true;

            var viewPort = _rootNode.FindById<ContainerNode>("race_container");
            _contentSize = viewPort.BoundingRect.Size();
            var barNode = _rootNode.FindById<SpriteScrollBarNode>("scroll_bar");

            var scrollDealer = new BounceableScrollBehavior(_rootNode.Game.FramePulse)
            {
                Damping = DefaultDamping,
                Resistance = DefaultResistance
            };

            _mapScrollAreaNode = new ScrollAreaNode(_rootNode.Game, _contentSize, 0)
            {
                BoundingRect = new Rectangle(_contentSize),
                HorizontalBar = barNode,
                ScrollBehaviour = scrollDealer
            };
            viewPort.AddOwnership(_mapScrollAreaNode);
            viewPort.AddChild(_mapScrollAreaNode);

            MilestoneProgressComponent = new HorseRacePreRoundMilestoneProgressComponent(rootNode);
            TooltipsComponent = new HorseRacePreRoundTooltipsComponent(rootNode);
            MinimizedTimerComponent = new HorseRacePreRoundMinimizedTimerComponent(rootNode);
            MaximizedTimerComponent = new HorseRacePreRoundMaximizedTimerComponent(rootNode.FindById<ContainerNode>("maximized_content"));
        }

        /// <summary>
        /// Shifts the target left by a fraction of the viewport width so the point lands that far
        /// across the screen, then clamps X to [0, content width minus viewport width]. For
        /// example, with a viewport of 800, content of 2000, ratio 0.25 and X of 1000, the result
        /// is 1000 - 200 = 800. An X of 100 gives -100, which clamps to 0. Y is passed through
        /// without clamping.
        /// </summary>
        public void SetContentOffset(Vector2D offsetPosition, float screenOffsetRatio)
        {
            var maxX = _mapScrollAreaNode.ContentSize.Width - _contentSize.Width;
            var offset = _contentSize.Width * screenOffsetRatio;
            var x = MathHelper.Clamp(offsetPosition.X - offset, 0, maxX);
            _mapScrollAreaNode.ContentOffset = new Vector2D(x, offsetPosition.Y);
        }

        /// <summary>
        /// Does nothing until SetMaximizedContent has supplied a view.
        /// </summary>
        public void SetMaximizedContentBffMode(int modeIndex)
        {
            if (_maximizedContentView != null)
            {
                _maximizedContentView.UserParticipantComponent.SetMode(modeIndex);
            }
        }

        /// <summary>
        /// The close button still raises Clicked after this.
        /// </summary>
        public void DisableMaximizeButton()
        {
            _unwrapButton.Disabled = true;
            _unwrapButton.Hidden = true;
        }

        public void SetMaximizedContent(IHorseRacePreRoundTierView view)
        {
            _maximizedContentView = view;
            AddOwnership(view);
            _mapScrollAreaNode.AddContent(view.Content);
            // The content size comes from the view's bounding rect, so later SetContentOffset
            // calls clamp against this width.
            _mapScrollAreaNode.ContentSize = view.Content.BoundingRect.Size();
        }

        public Task CollapseAsync()
        {
            Collapsed = true;
            return _widgetStates.ToStateAsync("wrap");
        }

        public Task UncollapseAsync()
        {
            Collapsed = false;
            return _widgetStates.ToStateAsync("unwrap");
        }

        public IHorseRacePreRoundTierRewardComponent GetTierRewardComponent(int tier)
        {
            // Each tier's component is found by node id "tier_{tier}", so tier 2 uses "tier_2".
            // Its Clicked handler is attached only when the component is created, so repeated
            // calls add no duplicate handlers. The captured tier is forwarded through
            // TierRewardComponentClicked.
            if (_tiersReward == null)
            {
                _tiersReward = new Dictionary<int, IHorseRacePreRoundTierRewardComponent>();
            }

            if (!_tiersReward.ContainsKey(tier))
            {
                _tiersReward[tier] = new HorseRacePreRoundTierRewardComponent(_rootNode.FindById<ContainerNode>($"tier_{tier}"));
                _tiersReward[tier].Clicked += () => { TierRewardComponentClicked(tier); };
            }

            return _tiersReward[tier];
        }
    }
}
