/*
 * Drives the cook-off challenge header's scene nodes, which are looked up by id and verified at
 * construction, through named states: a transition holder for start, hide and empty, a main holder
 * for the recompleted and special-dish layouts, a round badge, and a progress bar with its percent
 * text. It also hosts the special-dish reward banner, which is rebuilt only when the reward model
 * changes, and the recompletion tooltip. The tooltip opens after a new-round animation or on an
 * icon click and is hidden automatically after the configured interval. A token generator links
 * the tooltip's hiding to its pending auto-hide wait, so a tooltip closed early cancels that wait.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using BB.Features.Chef.Popup.Main.Headers.Common;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.Features.StyleUi.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.Controls;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Headers.CookOffChallenge
{
    internal class ChefCookOffChallengeHeaderView : UiControl, IChefCookOffChallengeHeaderView
    {
        private readonly IDelayService _delayService;
        private readonly IControlComponentHolder _transitionStatesHolder;
        private readonly IControlComponentHolder _roundBadge;
        private readonly IChefProgressBarComponent _progressBar;
        private readonly AbstractTextRendererNode _roundText;
        private readonly IControlComponentHolder _tooltipIconStatesHolder;
        private readonly ContainerNode _tooltipPlaceholder;
        private readonly IControlComponentHolder _mainStateHolder;
        private readonly IControlComponentHolder _progressAnimationStatesHolder;
        private readonly IControlComponentHolder _badgeStates;
        private readonly AbstractTextRendererNode _progressText;
        /// <summary>
        /// Each auto-hide wait takes its token from Regenerate, and OnTooltipHidden cancels it.
        /// </summary>
        private readonly CancellationTokenGenerator _tokenGenerator;
        private readonly ContainerNode _rewardBannerPlaceholder;
        private readonly IStyleUiViewFactory _styleUiViewFactory;
        private readonly IEqualityComparer<StyleUiModel> _styleUiModelEqualityComparer;
        private readonly AbstractTextRendererNode _specialDishTimerText;
        
        private IChefRecompletionTooltip _tooltip;
        private IContentView _rewardBannerView;
        /// <summary>
        /// Keeps an icon click from reopening a tooltip that is already open; it is reset when the
        /// tooltip reports Hidden.
        /// </summary>
        private bool _isTooltipOpened;
        /// <summary>
        /// Set only by SetupFirstLaunch and never cleared, so every later ShowAsync plays the
        /// recompleted animation.
        /// </summary>
        private bool _isFirstLaunch;
        /// <summary>
        /// Zero until SetupTooltipConfig runs; the controller sets it in OnStart.
        /// </summary>
        private int _autocloseIntervalMs;
        /// <summary>
        /// The reward currently shown; it starts null, so the first call compares the new reward
        /// against null.
        /// </summary>
        private StyleUiModel _reward;

        public ContainerNode FlyProgressDestinationNode { get; }

        public ChefCookOffChallengeHeaderView(ContainerNode rootNode, IHierarchicContentManager contentManager, 
            System.Func<ContainerNode, string, IChefProgressBarComponent> chefProgressBarComponentFactory,
            IDelayService delayService, IStyleUiViewFactory styleUiViewFactory) : base(rootNode, contentManager)
        {
            _delayService = delayService;
            _styleUiViewFactory = styleUiViewFactory;
            _progressBar = chefProgressBarComponentFactory(rootNode, "menu_progress");
            _transitionStatesHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("header");
            _roundBadge = rootNode.FindByIdAndVerify<IControlComponentHolder>("round_badge");
            _roundText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");
            _tooltipIconStatesHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_dark");
            _tooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("tooltip_placeholder");
            _mainStateHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("text_progress");
            _progressAnimationStatesHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_animation_fx");
            _badgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("badge_complete_banner");
            _progressText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_progress");
            // Starts in the recompleted layout; the special-dish layout is only entered through
            // ToSpecialDishState.
            _mainStateHolder.ToState("recompleted");
            rootNode.FindByIdAndVerify<IControlComponentHolder>("badge_complete_img").ToState("default");
            // The same "menu_progress" node the progress bar is built on, exposed as the
            // destination for progress that flies into the header.
            FlyProgressDestinationNode = rootNode.FindByIdAndVerify<ContainerNode>("menu_progress");
            _rewardBannerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("styled_ui_special_placeholder");
            _tokenGenerator = new CancellationTokenGenerator();
            _styleUiModelEqualityComparer = new ChefStyleUiModelEqualityComparer();
            _specialDishTimerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_special_timer");
        }

        public void SetBadgeVisibility(bool isVisible)
        {
            _badgeStates.ToState(isVisible ? "show_badge" : "hide_badge");
        }

        public void SetupFirstLaunch()
        {
            _isFirstLaunch = true;
            _transitionStatesHolder.ToState("empty");
        }

        public Task ShowAsync()
        {
            if (_isFirstLaunch)
            {
                _mainStateHolder.ToState("recompleted_anim");
            }
            
            // The returned task completes when the transition to "start" has finished.
            return _transitionStatesHolder.ToStateAsync("start");
        }

        public Task HideAsync()
        {
            return _transitionStatesHolder.ToStateAsync("hide");
        }

        public Task DisappearAsync()
        {
            return _transitionStatesHolder.ToStateAsync("empty");
        }

        public virtual void SetProgress(int current, int total)
        {
            // The text and the bar get the same display percent; SetProgress applies it at once,
            // while UpdateProgressAsync animates it and plays the progress effect.
            var newProgress = MathUtils.GetDisplayPercent(current, total);
            _progressText.SetText(newProgress.ToString());
            _progressBar.SetProgressImmediately(newProgress);
        }

        public virtual Task UpdateProgressAsync(int current, int total)
        {
            var newProgress = MathUtils.GetDisplayPercent(current, total);
            _progressText.SetText(newProgress.ToString());
            
            var task0 = _progressAnimationStatesHolder.ToStateAsync("in_progress_animated");
            var task1 = _progressBar.SetProgressAnimatedAsync(newProgress);
            // Completes only when both the effect state and the bar animation have finished.
            return Task.WhenAll(task0, task1);
        }

        public void SetRound(int round)
        {
            _roundText.SetText(round.ToString());
            _roundBadge.ToState("round_visible");
        }

        public void HideRound()
        {
            _roundBadge.ToState("round_invisible");
        }

        public async Task ShowNewRoundAnimationAsync(int round, CancellationToken token)
        {
            // The round badge animation finishes before the tooltip opens, and the returned task
            // then also waits through the tooltip's auto-hide delay.
            await SetRoundAsync(round);
            await ShowRecompletionTooltipAsync(token);
        }

        public void SetTooltip(IChefRecompletionTooltip tooltipView)
        {
            // ShowNewRoundAnimationAsync uses _tooltip, so this must be called before any
            // new-round animation; icon clicks are only wired once this has run.
            SetTooltipInternal(tooltipView);
        }

        public void SetupTooltipConfig(ChefRecompletionTooltipConfig config)
        {
            _autocloseIntervalMs = config.AutocloseIntervalMs;
        }

        public void ToSpecialDishState()
        {
            _mainStateHolder.ToState("special_with_placeholder");
        }

        public void ToRecompletedState()
        {
            _mainStateHolder.ToState("recompleted");
        }

        public void UpdateSpecialDishReward(StyleUiModel reward)
        {
            // Passing an equal reward again keeps the existing banner and does not rebuild it.
            if (_styleUiModelEqualityComparer.Equals(reward, _reward))
            {
                return;
            }
            _reward = reward;
            
            // The old banner is disposed before the new one is made; if TryCreateRemoteView fails
            // the placeholder stays empty, and because _reward is already updated the same model
            // is not tried again.
            _rewardBannerPlaceholder.RemoveChild(_rewardBannerView, ComponentRemoveMode.Dispose);
            // The remote view is sized to the placeholder's current bounding rectangle.
            if (_styleUiViewFactory.TryCreateRemoteView(reward, _rewardBannerPlaceholder.BoundingRect.Size(), out IStyleUiRemoteView view))
            {
                _rewardBannerPlaceholder.AddChild(view);
                _rewardBannerView = view;
            }
        }

        public void SetSpecialDishTimerText(System.TimeSpan time)
        {
            _specialDishTimerText.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(time));
        }
        
        protected override void OnDispose()
        {
            // The generator is disposed first, and the tooltip is unhooked before it is disposed
            // so disposal does not run OnTooltipHidden.
            _tokenGenerator.Dispose();
 
            if (_tooltip != null)
            {
                _tooltip.Hidden -= OnTooltipHidden;
                _tooltip.Dispose();    
            }
        }

        protected void SetTooltipInternal(IChefRecompletionTooltip tooltip)
        {
            _tooltip = tooltip;
            _tooltip.Hidden += OnTooltipHidden;
            _rootNode.FindById<AbstractButtonNode>("btn_tooltip_icon").Clicked += OnTooltipIconClicked;
        }
        
        private Task SetRoundAsync(int round)
        {
            _roundText.SetText(round.ToString());
            // Round 2 and later play the appear animation; round 1 or lower uses the hidden-delay
            // state.
            return _roundBadge.ToStateAsync(round > 1 ? "round_anim_appear" : "round_hidden_delay");
        }

        private Task ShowRecompletionTooltipAsync(CancellationToken token)
        {
            _tooltip.Show(_tooltipPlaceholder);
            return HideRecompletionTooltipAfterDelayAsync(token);
        }

        private async Task HideRecompletionTooltipAfterDelayAsync(CancellationToken token)
        {
            // Cancelling the caller's token or calling OnTooltipHidden ends this wait.
            var tooltipToken = _tokenGenerator.Regenerate(token);
            await _delayService.WaitSafeAsync(_autocloseIntervalMs, tooltipToken);
            // A cancelled token means the tooltip was already hidden or its owner stopped, so the
            // hide animation is skipped.
            if (!tooltipToken.IsCancellationRequested)
            {
                // CancellationToken.None lets a hide that has started run to the end.
                await _tooltip.HideAsync(CancellationToken.None);
            }
        }

        private async void OnTooltipIconClicked()
        {
            if (_isTooltipOpened == false)
            {
                _isTooltipOpened = true;
                _tooltipIconStatesHolder.ToState("dark");
                // A tooltip opened from the icon also closes itself after the interval, and it is
                // not tied to the controller's stop token.
                await ShowRecompletionTooltipAsync(CancellationToken.None);
            }
        }

        private void OnTooltipHidden()
        {
            _isTooltipOpened = false;
            _tooltipIconStatesHolder.ToState("default");
            // Cancels any pending auto-hide wait so it does not try to hide a tooltip that is
            // already closed.
            _tokenGenerator.CancelToken();
        }
    }
}
