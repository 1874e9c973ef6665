/*
 * Drives the daily bonus collect panel: it finds its widgets by id under the root node, forwards
 * clicks on the collect and info buttons as events, and turns named string events posted inside
 * the rewards container into CoinsFly and CreditsFly notifications. Panel transitions go through
 * the "daily_bonus" state holder. The _infoWindowCollapsed flag, flipped by ToggleInfoWindow,
 * picks between the normal and expanded forms of the collect and hide states. Reward fly
 * animations attach a view to a fly canvas, move and shrink it from the coins or credits node
 * toward a target, then dispose it.
 */
using System;
using BB.Assets;
using System.Threading.Tasks;
using BB.Features.DailyBonus.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.ScreenTracking;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Components;
using Monosyne.Components.Controls;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Renderers;
using BB.UI.ModelView;
using Monosyne.Scene.Components;
using Monosyne.MVC;
using BB.UI.ScrollBehavior;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Base;
using Monosyne.Scene.V3.Widgets.ScrollBehavior;
using Monosyne.Utils;
using System.Threading;

namespace BB.Features.DailyBonus.Views
{
    using Monosyne.Scene.V3.Widgets;

    [ScreenTracking("DailyBonus")]
    public class DailyBonusCollectView : UiControl, IDailyBonusCollectView
    {
        #region Private Constants

        /// <summary>
        /// State names for the "daily_bonus" holder; ShowState and HideState are also sent to the
        /// FTUE pointer.
        /// </summary>
        private const string ShowState = "show";
        private const string CollectState = "collect";
        private const string CollectExpandedState = "collect_expanded";
        private const string CollapseState = "collapse";
        private const string ExpandState = "expand";
        private const string HideState = "hide";
        private const string HideExpandedState = "hide_expanded";

        #endregion

        #region Widgets

        private ButtonNode _collect;
        private ButtonNode _infoButton;
        private AbstractTextRendererNode _coins;
        private AbstractTextRendererNode _credits;
        /// <summary>
        /// Param values of ParamEvent&lt;string&gt; events posted inside the rewards container,
        /// compared case-insensitively by the filters in the constructor.
        /// </summary>
        private const string CollectCoinEventName = "collect_coin";
        private const string CollectCreditEventName = "collect_credit";

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action CollectClicked = () => { };
        public event Action InfoClicked = () => { };
        public event Action CreditsFly = () => { };
        public event Action CoinsFly = () => { };

        private IControlComponentHolder _viewStates;
        private ContainerNode _rewardsContainer;
        private IControlComponentHolder _rewardsTableControl;
        private IControlComponentHolder _ftuePointer;

        /// <summary>
        /// True while the info window is collapsed. It starts true, only ToggleInfoWindow flips it,
        /// and the collect and hide animations read it to choose their expanded forms.
        /// </summary>
        private bool _infoWindowCollapsed; 
        private AbstractNode _coinsNode;
        private AbstractNode _creditsNode;

        public DailyBonusCollectView(ContainerNode rootNode,
                                     IHierarchicContentManager contentManager,
                                     Func<AbstractNode, IDailyBonusStatisticsViewComponent> statisticsViewComponentFactory, IPopupKeyboardSettings keyboardSettings) 
            : base(rootNode, contentManager)
        {
            // These widget fields are assigned only in InitializeComponents, so they must already
            // be set when this body runs.
            _collect.Clicked += OnCollectClicked;
            _infoButton.Clicked += () => InfoClicked();
            
            _infoWindowCollapsed = true;
            
            // Any event that is not a ParamEvent<string> yields null here, and the == true
            // comparison turns that into false, so such events are ignored.
            var coinsEventFilter = new NodeEventCallbackFilter(e => (e as ParamEvent<string>)?.Param.Equals(CollectCoinEventName, StringComparison.OrdinalIgnoreCase) == true);
            coinsEventFilter.EventPosted += _ => CoinsFly();
            _rewardsContainer.EventFilters.Add(coinsEventFilter);
            
            var creditsEventFilter = new NodeEventCallbackFilter(e => (e as ParamEvent<string>)?.Param.Equals(CollectCreditEventName, StringComparison.OrdinalIgnoreCase) == true);
            creditsEventFilter.EventPosted += _ => CreditsFly();
            _rewardsContainer.EventFilters.Add(creditsEventFilter);
             
            // The factory receives this panel's root node, so the statistics table is built inside
            // this panel's layout.
            InfoTable = statisticsViewComponentFactory(rootNode);

            _collect.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public IDailyBonusStatisticsViewComponent InfoTable { get; }

        /// <summary>
        /// Fluent setter: it formats the value with comma grouping and returns this view, so
        /// WithCoins can be chained after it.
        /// </summary>
        public IDailyBonusCollectView WithCredits(long credits)
        {
            _credits.SetText(credits.ToCommaSeparatedString());
            return this;
        }
        
        public IDailyBonusCollectView WithCoins(long coins)
        {
            _coins.SetText(coins.ToCommaSeparatedString());
            return this;
        }
        
        /// <summary>
        /// With the info window expanded, the collect animation uses collect_expanded; otherwise it
        /// uses collect.
        /// </summary>
        public Task PlayCollectAnimationAsync()
        {
            if (!_infoWindowCollapsed)
                return _viewStates.ToStateAsync(CollectExpandedState);
            else
                return _viewStates.ToStateAsync(CollectState);
        }

        public void ShowFtuePointer()
        {
            _ftuePointer.ToState(ShowState);
        }

        public void HideFtuePointer()
        {
            _ftuePointer.ToState(HideState);
        }

        /// <summary>
        /// The flight starts from the coins node inside the rewards container, and the view is
        /// disposed when the flight ends.
        /// </summary>
        public Task FlyCoinsRewardAnimationAsync(IFlyRewardView view, AbstractNode target, ContainerNode flyCanvas, CancellationToken token)
        {
            return FlyRewardAnimationAsync(view, _coinsNode, target, flyCanvas, token);
        }

        public Task FlyCreditsRewardAnimationAsync(IFlyRewardView view, AbstractNode target, ContainerNode flyCanvas, CancellationToken token)
        {
            return FlyRewardAnimationAsync(view, _creditsNode, target, flyCanvas, token);
        }

        /// <summary>
        /// Both buttons are disabled while the show state plays, so clicks cannot land during the
        /// animation. Afterwards both are set to the disabled value captured from _collect.
        /// </summary>
        public async Task ShowAsync()
        {
            var disabledState = _collect.Disabled;
            _collect.Disabled = _infoButton.Disabled = true;

            // ChangeStateAndWait yields an action, which is run on the holder's frame pulse and
            // awaited until it finishes.
            await _viewStates.ChangeStateAndWait(ShowState).StartActionAsync(_viewStates.FramePulse);
            _collect.Disabled = _infoButton.Disabled = disabledState;
        }

        public Task HideAsync()
        {
            // Uses hide_expanded when the info window is open, so the hide matches the expanded
            // layout.
            return _viewStates.ChangeStateAndWait(_infoWindowCollapsed ? HideState : HideExpandedState)
                              .StartActionAsync(_viewStates.FramePulse);
        }

        public void SetScrollableLayout()
        {
            _rewardsTableControl.ToState("scrollable");
        }

        #endregion

        /// <summary>
        /// Picks the transition from the current flag before flipping it: collapsed leads to
        /// expand, expanded leads to collapse. Two calls return to the starting layout.
        /// </summary>
        public void ToggleInfoWindow()
        {
            _viewStates.ToState(_infoWindowCollapsed ? ExpandState : CollapseState);
            _infoWindowCollapsed = !_infoWindowCollapsed;
        }

        /// <summary>
        /// Each required widget is found by id. A missing one throws ArgumentNullException naming
        /// that id, so a broken layout fails here rather than at first use.
        /// </summary>
        protected override void InitializeComponents()
        {
            _viewStates = _rootNode.FindById<IControlComponentHolder>("daily_bonus");
            if (_viewStates == null)
                throw new ArgumentNullException("daily_bonus", "Element couldn't be found.");

            _rewardsTableControl = _rootNode.FindById<IControlComponentHolder>("rewardsTable");
            if (_rewardsTableControl == null)
                throw new ArgumentNullException("rewardsTable", "Element couldn't be found.");

            _collect = _rootNode.FindById<ButtonNode>("collect_btn");
            if (_collect == null)
                throw new ArgumentNullException("collect_btn", "Element couldn't be found.");

            _coins = _rootNode.FindById<AbstractTextRendererNode>("coins_txt");
            if (_coins == null)
                throw new ArgumentNullException("coins_txt", "Element couldn't be found.");

            _credits = _rootNode.FindById<AbstractTextRendererNode>("credits_txt");
            if (_credits == null)
                throw new ArgumentNullException("credits_txt", "Element couldn't be found.");

            _infoButton = _rootNode.FindById<ButtonNode>("info_icon");
            if (_infoButton == null)
                throw new ArgumentNullException("info_icon", "Element couldn't be found.");

            _rewardsContainer = _rootNode.FindById<ContainerNode>("rewards");
            if (_rewardsContainer == null)
                throw new ArgumentNullException("rewards", "Element couldn't be found.");
            
            // The coins and credits nodes are searched only inside the rewards container, not the
            // whole root; they are the start points of the fly animations.
            _coinsNode = _rewardsContainer.FindById<AbstractNode>("coins");
            if (_coinsNode == null)
                throw new ArgumentNullException("coins", "Element couldn't be found.");
            
            _creditsNode = _rewardsContainer.FindById<AbstractNode>("credits");
            if (_creditsNode == null)
                throw new ArgumentNullException("credits", "Element couldn't be found.");

            _ftuePointer = _rootNode.FindByIdAndVerify<IControlComponentHolder>("finger");

            // Base initialization runs only after all the fields above are set.
            base.InitializeComponents();
        }

        private void OnCollectClicked()
        {
            // Disabling the button before raising CollectClicked stops repeated clicks from
            // raising it again. In this class, only ShowAsync sets the state again, and it
            // restores the state it captured.
            _collect.Disabled = true;
            CollectClicked();
        }        

        private async Task FlyRewardAnimationAsync(IFlyRewardView view, AbstractNode fromNode, AbstractNode toNode, ContainerNode flyCanvas, CancellationToken token)
        {
            flyCanvas.AddChild(view);
            // The int.MaxValue draw order keeps the flying view above the canvas's other children.
            view.Content.DrawOrder = int.MaxValue;
            try
            {
                var targetSize = new SizeF(toNode.BoundingRect.Size());
                var viewSize = new SizeF(view.Content.BoundingRect.Size());
                // Uniform, DownOnly scaling fits the view inside the target without enlarging it.
                // A 100x80 view flying to a 50x50 target gives 0.5, while a view already smaller
                // than the target keeps scale 1.
                var scale = Stretch.CalculateScale(StretchMode.Uniform, StretchDirection.DownOnly, ref targetSize, ref viewSize);

                // Play, the move from fromNode to toNode and the scale run together over the
                // view's FlyDuration on this control's frame pulse, and the token can stop them
                // early.
                await new Parallel(new FuncIntervalAction(view.Play, true),
                                   ActionHelpers.GetMoveAction(view.Content, toNode, view.FlyDuration, fromNode),
                                   ActionHelpers.GetScaleAction(view.Content, scale, view.FlyDuration))
                    .StartActionAsync(Content.GetFramePulse(), token);
            }
            finally
            {
                // Runs on completion, cancellation or failure, so the view never stays on the
                // canvas. Because the view is disposed, callers must pass a new view each time.
                flyCanvas.RemoveChild(view, ComponentRemoveMode.Dispose);
            }
        }
    }
}
