/*
 * Drives the daily wheel screen by switching named states on node state machines found in the
 * loaded scene, and raises events when the player presses spin, collect, join elite or loot info.
 * The owner assigns DataModel and a circle view first, then calls ShowWheel, SpinAsync and
 * StopAsync for a spin, then ShowWinRewards and CollectRewardAnimationAsync for the result, and
 * finally one of the Enable methods or HideAsync. Spinning is coordinated through a shared
 * rotation phase that the wheel's loop state reads each time it finishes. Promo banners are loaded
 * from an asset model, a style UI model or a remote path, and a task completion source lets the
 * show step wait for the load.
 */
namespace BB.Features.DailyWheel.Views
{
    using DailyBonus;
    using Monosyne;
    using ThreadingActions = Monosyne.Threading.Actions;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using OneReward;
    using OneReward.Views;
    using Resources.Remote;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Actions;
    using Monosyne.Components;
    using Monosyne.Events;
    using Monosyne.Fsm;
    using Monosyne.Renderers;
    using StyleUi;
    using StyleUi.Views;
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using Fireworks;
    using BB.Assets;
    using Assets.Commands;
    using BB.Assets;
    using BB.Assets.Download;
    using BB;
    using BB.Features;
    using BB.Features.DailyWheel.Communication.Dto;
    using BB.Features.Models.Rewards;
    using BB.Features.Utils;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Actions;
    using BB.MonosyneExt.Utils;
    using BB.Utils;
    using Core;
    using Core.Utils;
    using LootInformation;
    using Monosyne.Scene.Components;
    using Monosyne.Utils;
    using StringExtensions = Monosyne.StringExtensions;
    using TaskUtils = Core.Utils.TaskUtils;

    /// <summary>
    /// Scene-backed view of the daily wheel; every visual change is a state switch on a node found
    /// in InitializeComponents, so each state name used here has to exist in the scene.
    /// </summary>
    public class DailyWheelView : UiControl,
                                  IDailyWheelView
    {
        /// <summary>
        /// Pause in milliseconds in EnableEliteSpinAsync between hiding the summary panel and
        /// switching the wheel to its elite look.
        /// </summary>
        private const int ShowEliteDelay = 350;
        /// <summary>
        /// Length in milliseconds of both the curved move and the scale in FlyRewardAnimationAsync.
        /// </summary>
        private const int FlyRewardAnimationDurationMs = 700;
        /// <summary>
        /// Status line text; a label "Silver" with a multiplier of 10 becomes "Silver + 10%".
        /// </summary>
        private const string StatusFormatText = "{0} + {1}%";
        /// <summary>
        /// Percent text for the fly-in bonus; a percent of 15 becomes "15%".
        /// </summary>
        private const string TrsPercentTextFormat = "{0}%";

        /// <summary>
        /// Where the wheel is in a spin: SpinAsync sets Rotation, StopAsync sets Braking and then
        /// Stop, and OnLoopStepDone re-enters the loop state only during Rotation.
        /// </summary>
        private enum RotationPhase
        {
            Rotation,
            Braking,
            Stop
        }

        // ReSharper disable MemberCanBePrivate.Local
        // ReSharper disable StringLiteralTypo
        private const string CloseState = "close";
        private const string DefaultState = "default";
        private const string ElitState = "elit";
        private const string FlyState = "fly";
        private const string GoldState = "gold";
        private const string HideLevelState = "hide_level";
        private const string HideLockedState = "hide_locked";
        private const string HideState = "hide";
        private const string HideUnlockedState = "hide_unlocked";
        private const string BigWinEffectState = "big_win_effect";
        private const string MediumWinEffectState = "medium_win_effect";
        private const string WhiteWinEffectState = "white_win_effect";
        private const string BlackWinEffectState = "black_win_effect";
        private const string HideEffectState = "hide_effect";
        private const string MultipleState = "multiple";
        private const string OpenState = "open";
        private const string RegularState = "regular";
        private const string SelectState = "select";
        private const string ShowLevelState = "show_level";
        private const string ShowLockedState = "show_locked";
        private const string ShowState = "show";
        private const string ShowUnLockedState = "show_unlocked";
        private const string SingleState = "single";
        private const string SpinToElitState = "spin_to_elit";
        private const string StartElitState = "start_elit";
        private const string StartGoldNowState = "start_gold_now";
        private const string StartGoldState = "start_gold";
        private const string StartRegularState = "start_regular";
        private const string StartState = "start";
        /// <summary>
        /// Stop animation state names are numbered from zero: index 2 gives "stop_2".
        /// </summary>
        private const string StopStateFormat = "stop_{0}";
        private const string StyledUiRewardState = "styled_ui_reward";
        private const string UnlockedState = "unlocked";
        private const string UpState = "up";
        private const string UpElitState = "up_elit";
        private const string UpGoldNowState = "up_gold_now";
        private const string UpGoldState = "up_gold";
        private const string UpAnimState = "up_anim";
        private const string StaticState = "static";
        private const string ShadowState = "shadow";
        private const string UnshadowState = "unshadow";
        private const string UnselectState = "unselect";
        private const string DarkLevelState = "dark_level";
        private const string DarkLockedState = "dark_locked";
        private const string DarkUnlockedState = "dark_unlocked";
        private const string PurchaseState = "purchase";
        private const string OpenRegularState = "open_regular";
        private const string OpenGoldState = "open_gold";
        private const string HideRegularState = "hide_regular";
        private const string HideGoldState = "hide_gold";
        private const string LoopState = "loop";
        private const string Loop1State = "loop1";
        private const string EliteState = "elite";
        private const string ProposeState = "propose";
        // ReSharper restore MemberCanBePrivate.Local
        // ReSharper restore StringLiteralTypo

        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IStyleUiViewFactory _styleUiViewFactory;
        /// <summary>
        /// Number of consecutively numbered stop states found in the wheel state machine, counted
        /// once in the constructor; StopAsync picks a random index below it.
        /// </summary>
        private readonly int _wheelStopStatesCount;
        private readonly INextLevelTooltip _nextLevelTooltip;
        private readonly IOneRewardService _oneRewardService;
        /// <summary>
        /// Builds a fireworks processor inside a given container; ShowFireworks calls it for each
        /// display of the summary panel that has fireworks.
        /// </summary>
        private readonly Func<ContainerNode, IFireworksProcessor> _fireworksProcessorFactory;
        private readonly ICreateAssetViewCommand _createAssetViewCommand;

        private ButtonNode _spinButton;
        private ButtonNode _eliteButton;
        private ButtonNode _nextLevelInfoButton;
        private ButtonNode _collectButton;
        private ButtonNode _lootInfoButton;
        private IControlComponentHolder _prsFly;
        private ContainerNode _prsFlyContainer;
        private ContainerNode _prsFlyIconHolder;
        private AbstractTextRendererNode _prsFlyPercentText;
        private IControlComponentHolder _viewStates;
        private IControlComponentHolder _nextLevelBonusStates;
        private IControlComponentHolder _spinButtonStars;
        private ContainerNode _oneRewaedPlaceHolder;
        private AbstractTextRendererNode[] _statusTexts;
        private AbstractTextRendererNode _levelText;
        private ContainerNode _tooltipPlaceholder;
        private ContainerNode _wedgesContainer;
        private DailyWheelDataModel _dataModel;
        private IControlComponentHolder[] _selectedStatuses;
        private AbstractTextRendererNode[] _selectedStatusTexts;
        private IControlComponentHolder _summaryPanelStates;
        private AbstractTextRendererNode _rewardAmountText;
        private ContainerNode _rewardIconHolder;
        private ContainerNode _styledUiRewardHolder;
        private ContainerNode _trsIconHolder;
        private AbstractTextRendererNode _trsPercentText;
        private IControlComponentHolder _trsPanelStates;
        private IControlComponentHolder _wheelStates;
        private IControlComponentHolder _wheelBgStates;
        private IControlComponentHolder _arrowStates;
        private AbstractNode _wheelCircle;
        private IControlComponentHolder _catStates;
        private IControlComponentHolder _logoStates;
        private IControlComponentHolder _circleBgStates;
        private IControlComponentHolder _whleelWinEffectStates;
        private IControlComponentHolder _wheelOpenExplosionStates;
        private ContainerNode _bannerHolder;
        private IControlComponentHolder _shadowStates;
        private AbstractTextRendererNode _buyText;
        private IControlComponentHolder _bannerStates;
        private IControlComponentHolder _promoRewardContainer;
        private AbstractTextRendererNode _bannerRewardAmountText;
        private IControlComponentHolder _soundsWheelStates;

        private ContainerNode _circleHolder;
        private ContainerNode[] _wedgePhs;
        private ICircleView _circleView;
        private RemoteResourceNode<RemoteResourceContentView> _bannerRemoteResourceNode;
        private IControlComponentHolder _ftuePointer;
        private IControlComponentHolder _fireworksOverlay;
        private ContainerNode _fireworksHolder;
        private PurchaseButtonViewAdapter _purchaseButtonAdapter;
        /// <summary>
        /// True while the current tier is highlighted by FocusTrsAnimation; DefocusTrsAnimation
        /// does nothing unless it is set.
        /// </summary>
        private bool _isTrsFocused;
        /// <summary>
        /// Set by WithElite and cleared by WithJoinElite; it keeps the elite button disabled and
        /// selects the unlocked or locked state variants.
        /// </summary>
        private bool _hasElite;
        /// <summary>
        /// Set once ShowBannerAsync has shown a banner; PrepareBanner and ShowBannerAsync skip
        /// their work while it is set, and HideBannerAsync clears it.
        /// </summary>
        private bool _bannerShowed;
        /// <summary>
        /// Tracks whether the summary panel is up, so HideSummaryPanelAsync only animates and
        /// re-enables buttons when the panel was shown.
        /// </summary>
        private bool _summaryPanelShowed;
        private RotationPhase _wheelRotationPhase;
        /// <summary>
        /// Completed when the current banner content is ready; ShowBannerAsync awaits it,
        /// PrepareBanner and HideBannerAsync replace it with a pending one, and the load callbacks
        /// complete it.
        /// </summary>
        private TaskCompletionSource<bool> _bannerLoadedTaskCompletionSource;
        private IFireworksProcessor _fireworksProcessor;

        public event Action SpinClicked = delegate
        {
        };
        public event Action CollectClicked = delegate
        {
        };
        public event Action JoinEliteClicked = delegate
        {
        };
        public event Action LootInfoClicked = delegate
        {
        };
        public event Action PrsRewardsAnimationShown = delegate
        {
        };

        /// <summary>
        /// Raised when the summary panel receives the "swap_count_txt" parameter event.
        /// </summary>
        private event Action TextSwap = delegate
        {
        };
        /// <summary>
        /// Raised after every completion of the loop1 state's enter action; StopAsync waits on it
        /// to start braking on a loop boundary.
        /// </summary>
        private event Action LoopStepDone = delegate
        {
        };

        /// <summary>
        /// Wires the buttons to the public events, adds the text swap filter, counts the stop
        /// states and hooks the loop step; these steps need the scene nodes already found by
        /// InitializeComponents.
        /// </summary>
        public DailyWheelView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IRemoteResourceLoader remoteResourceLoader, IDailyBonusPathProvider dailyBonusPathProvider,
                              IStyleUiViewFactory styleUiViewFactory, IOneRewardService oneRewardService, Func<ContainerNode, IFireworksProcessor> fireworksProcessorFactory,
                              IPopupKeyboardSettings keyboardSettings, ICreateAssetViewCommand createAssetViewCommand)
            : base(rootNode, contentManager)
        {
            _remoteResourceLoader = remoteResourceLoader;
            _styleUiViewFactory = styleUiViewFactory;
            _oneRewardService = oneRewardService;
            _fireworksProcessorFactory = fireworksProcessorFactory;
            _createAssetViewCommand = createAssetViewCommand;

            // The tooltip is owned by this view through AddOwnership and is shown inside
            // _tooltipPlaceholder when the next level info button is clicked.
            _nextLevelTooltip = uiFactory.Create<INextLevelTooltip>(dailyBonusPathProvider.NextLevelTooltipPath, true);
            AddOwnership(_nextLevelTooltip);
            _nextLevelInfoButton.Clicked += () => _nextLevelTooltip.Show(_tooltipPlaceholder);
            _eliteButton.Clicked += () => JoinEliteClicked();
            _collectButton.Clicked += OnCollectClicked;
            _spinButton.Clicked += OnSpinClicked;
            _lootInfoButton.Clicked += () => LootInfoClicked();

            var summaryPanel = rootNode.FindById<ContainerNode>("summary_panel");
            // Passes only string parameter events whose value equals "swap_count_txt", compared
            // ignoring case.
            var textSwapFilter = new NodeEventCallbackFilter(e => e is ParamEvent<string> stringParamEvent
                && stringParamEvent.Param.Equals("swap_count_txt", StringComparison.OrdinalIgnoreCase));
            textSwapFilter.EventPosted += _ => TextSwap();
            summaryPanel.EventFilters.Add(textSwapFilter);
            // Counted here once, because the set of stop states in the scene does not change after
            // loading.
            _wheelStopStatesCount = GetWheelStopStatesCount();
            _wheelRotationPhase   = RotationPhase.Stop;

            // Every time the loop1 state finishes entering, OnLoopStepDone decides whether the
            // wheel keeps looping and signals StopAsync.
            _wheelStates.StateMachine.FindStateById(Loop1State).EnterAction.Done += OnLoopStepDone;

            // Starts out completed so ShowBannerAsync does not wait when no banner load has been
            // started.
            _bannerLoadedTaskCompletionSource = new TaskCompletionSource<bool>();
            _bannerLoadedTaskCompletionSource.SetResult(true);
            // With the keyboard setting on, the Enter key also presses the spin and collect
            // buttons.
            if (keyboardSettings.HandleEnterKey)
            {
                _spinButton.AddEnterKeyHandler();
                _collectButton.AddEnterKeyHandler();
            }
        }

        /// <summary>
        /// Both the propose-to-buy and paid spin types count as paid; paid wheels use gold states
        /// and leave the level bonus and elite button untouched.
        /// </summary>
        private bool IsPaidWheel => DataModel.Wheel.type.In(WheelSpinType.ProposeToBuySpin, WheelSpinType.PaidSpin);

        /// <summary>
        /// Read from the current data model, so it is only valid after DataModel has been assigned.
        /// </summary>
        private bool HasTrsMultipliers => _dataModel.HasTrsMultipliers;

        public IContentView PurchaseButton => _purchaseButtonAdapter;

        /// <summary>
        /// Assigning a model refreshes the view; models whose Wheel is null are ignored and the
        /// previous model stays in place.
        /// </summary>
        public DailyWheelDataModel DataModel
        {
            get { return _dataModel; }
            set
            {
                // A null wheel returns early, so every later read of _dataModel.Wheel can rely on
                // it being set.
                if (value.Wheel == null)
                {
                    return;
                }

                // On the first assignment _dataModel is null, the left side is null and the wheel
                // counts as changed.
                bool wheelIsChanged = (_dataModel?.Wheel?.wheel_id) != value.Wheel.wheel_id;

                _dataModel = value;

                // The next level number is refreshed on each assignment, even when the wheel stays
                // the same.
                FillNextLevel(_dataModel.NextLevel);

                // The per-type look and the spin button are reset only when the wheel id changes,
                // so reassigning a model for the same wheel does not interrupt running states.
                if (wheelIsChanged)
                {
                    InitViewStates();
                    UpdateSpinButtonState();
                }

                // Status texts need the multiplier table, so they are filled only when one is
                // present.
                if (HasTrsMultipliers)
                {
                    FillOneRewards();
                }
            }
        }

        public WedgeView[] Wedges { get; private set; }
        public ContainerNode LootTooltipPlaceholder { get; private set; }

        public bool LootInfoVisible { private get; set; }
        public ContainerNode LootInfoNode => _lootInfoButton;

        /// <summary>
        /// Replaces the circle view and pairs each of its wedges with the wedge placeholder of the
        /// same index; the circle must not have more wedges than there are placeholders.
        /// </summary>
        public IDailyWheelView WithCircleView(ICircleView view)
        {
            FreeCircleView();

            _circleView = view;
            _circleHolder.AddChild(_circleView);

            // Wedges is rebuilt in full and replaced at once, so it is never seen partly filled.
            WedgeView[] wedges = new WedgeView[_circleView.Wedges.Length];
            for (int i = 0; i < _circleView.Wedges.Length; i++)
            {
                wedges[i] = new WedgeView(_circleView.Wedges[i], _wedgePhs[i]);
            }

            Wedges = wedges;

            return this;
        }

        /// <summary>
        /// Runs the tier bonus fly-in and banner, then restores the spin button to the disabled
        /// value saved by ShowWheel.
        /// </summary>
        public async Task ApplyPrsRewardsAndSetupSpinButtonAsync()
        {
            await ApplyRewardAndPromoAnimationAsync();
            // _isSpinDisabled holds the button state from before ShowWheel forced it off, so the
            // button returns to what it was before the wheel opened.
            SetSpinButtonDisable(_isSpinDisabled);
        }

        /// <summary>
        /// Waits for the length of the open animation without starting it; ShowWheel is what
        /// switches the view to the open state.
        /// </summary>
        public Task WaitForWheelOpeningAsync()
        {
            var openState = _viewStates.StateMachine
                                       .FindAllStatesById<AbstractState>(OpenState)
                                       .FirstOrDefault(s => s.EnterAction != null);

            // With no open state that has an enter action the task is already complete; otherwise
            // it is a delay equal to that action's duration in milliseconds.
            return openState == null ? Task.CompletedTask : Task.Delay((int)openState.EnterAction.DurationInMilliseconds);
        }

        /// <summary>
        /// Opens the wheel with its level bonus, tier panel, circle and logo, keeping the spin
        /// button disabled until ApplyPrsRewardsAndSetupSpinButtonAsync restores it.
        /// </summary>
        public void ShowWheel()
        {
            // Saves the current disabled value before forcing the button off, so the later restore
            // puts back the earlier value.
            _isSpinDisabled = _spinButton.Disabled;
            SetSpinButtonDisable(true);

            ChangeLevelBonusState(ShowLevelState);

            if (HasTrsMultipliers)
            {
                _trsPanelStates.ToState(ShowState);
                // When the tier level changed, the fly-in animation in
                // ApplyRewardAndPromoAnimationAsync runs instead of the focus highlight.
                if (!DataModel.WasTierLevelChanged)
                {
                    FocusTrsAnimation();
                }
            }

            _circleView.Show();
            _viewStates.ToState(OpenState);

            LogoShow();
        }

        /// <summary>
        /// Hides the side parts first, then waits for the tier panel and summary panel together,
        /// and closes the wheel only after both are done.
        /// </summary>
        public async Task HideAsync()
        {
            ChangeLevelBonusState(HideLevelState);
            ChangeEliteButtonState(_hasElite ? HideUnlockedState : HideLockedState, enabled: false);

            LogoHide();

            DefocusTrsAnimation();

            // The tier panel only has a close animation to wait for when multipliers are present;
            // otherwise a completed task stands in its place.
            var trsCloseTask = HasTrsMultipliers ? _trsPanelStates.ToStateAsync(CloseState) : Task.CompletedTask;

            await Task.WhenAll(trsCloseTask, HideSummaryPanelAsync());

            // The wheel close runs last, after the panels have finished hiding.
            await _wheelStates.ToStateAsync(CloseState);
        }

        /// <summary>
        /// Starts the spin; the returned task ends when the wheel's start state finishes, and
        /// looping continues through OnLoopStepDone until StopAsync changes the phase.
        /// </summary>
        public Task SpinAsync()
        {
            SetSpinButtonDisable(true);
            StartSpinButtonAnimation();

            // Must be set before entering the start state so the first loop completion re-enters
            // the loop state.
            _wheelRotationPhase = RotationPhase.Rotation;
            return _wheelStates.ToStateAsync(StartState);
        }

        /// <summary>
        /// Stops the wheel on the given wedge, counted from 1, using a randomly chosen stop
        /// animation, then restores the spin button and plays the win effect.
        /// </summary>
        public async Task StopAsync(int wedgeNumber)
        {
            // Each visible wedge spans 360 divided by the visible count; with 8 visible wedges and
            // wedgeNumber 3 this is 45 × 2 = 90 degrees.
            float angle = 360f / Wedges.Count(w => w.Visible) * (wedgeNumber - 1);

            // Picks one of the stop states counted in the constructor; with 3 stop states the
            // index is 0, 1 or 2.
            int stopIndex = Content.Game.Random.Next(_wheelStopStatesCount);
            _wheelCircle.TransformModel.Angle = -angle;

            // Subscribes before switching to Braking so the next loop completion cannot be missed.
            var loopStepDone = TaskUtils.FromEvent(e => LoopStepDone += e, e => LoopStepDone -= e);
            // From here OnLoopStepDone stops re-entering the loop state, so the current loop ends
            // on its own.
            _wheelRotationPhase = RotationPhase.Braking;

            // Waits until the running loop finishes, so the stop animation starts from the end of
            // a loop.
            await loopStepDone;
            // Switches to the chosen stop_N state and waits for it to finish before the wheel
            // counts as stopped.
            await _wheelStates.ToStateAsync(string.Format(StopStateFormat, stopIndex));

            _wheelRotationPhase = RotationPhase.Stop;

            // The spin button is set back to the idle state for the wheel type; it stays disabled
            // until one of the Enable methods or the restore after showing turns it on.
            UpdateSpinButtonState();
            // GetWinEffectState looks wedgeNumber up as a key of the wheel's wedges dictionary,
            // as given, like ShowSummaryPanel does.
            _whleelWinEffectStates.ToState(GetWinEffectState(wedgeNumber));
        }

        /// <summary>
        /// Plays the summary panel fly state, then hides the reward icon and the win effect once
        /// the fly has finished.
        /// </summary>
        public async Task CollectRewardAnimationAsync()
        {
            await _summaryPanelStates.ToStateAsync(FlyState);
            _rewardIconHolder.Hidden = true;

            _whleelWinEffectStates.ToState(HideEffectState);
        }

        /// <summary>
        /// Switches a finished wheel to the gold purchase look: hides the banner and summary panel,
        /// plays the appear sound and the purchase state, then enables spinning.
        /// </summary>
        public async Task EnableGoldSpinAsync()
        {
            await HideBannerAsync();
            ResolveFocusOnTrs();
            await HideSummaryPanelAsync();

            WheelAppearSound();
            _spinButton.ToState(UpGoldNowState);
            _lootInfoButton.ToState(DefaultState);
            // The purchase state is entered and its action run on the wheel's frame pulse; the
            // spin button stays disabled until it ends.
            await _wheelStates.ChangeStateAndWait(PurchaseState).StartActionAsync(_wheelStates.FramePulse);
            SetSpinButtonDisable(false);
        }

        /// <summary>
        /// Shows the purchase option first, then plays the tier bonus fly-in and banner.
        /// </summary>
        public async Task EnablePurchaseWithRewardAnimAsync()
        {
            await EnablePurchaseAsync();
            await ApplyRewardAndPromoAnimationAsync();
        }

        /// <summary>
        /// Enables the spin button right away in the gold idle state and then hides the summary
        /// panel.
        /// </summary>
        public async Task EnablePurchaseAsync()
        {
            SetSpinButtonDisable(false);
            _spinButton.ToState(UpGoldState);
            ResolveFocusOnTrs();
            await HideSummaryPanelAsync();
        }

        /// <summary>
        /// Moves to the elite spin: freezes the level bonus, updates the elite button, hides the
        /// summary panel, waits ShowEliteDelay and then shows the elite look.
        /// </summary>
        public async Task EnableEliteSpinAsync()
        {
            ChangeLevelBonusState(StaticState);
            ChangeEliteButtonState(_hasElite ? UnlockedState : UpState, enabled: false);
            ResolveFocusOnTrs();
            await HideSummaryPanelAsync();
            // The elite look starts only after the summary panel has hidden and the extra delay
            // has passed.
            await Task.Delay(ShowEliteDelay);

            WheelAppearSound();
            _circleBgStates.ToState(ElitState);
            _spinButton.ToState(SpinToElitState);
            await ApplyRewardAndPromoAnimationAsync();
            SetSpinButtonDisable(false);
        }

        /// <summary>
        /// Places the tier view in the tier panel slot, scaled to fit it.
        /// </summary>
        public void SetOneRewardView(IOneRewardTierView oneRewardView)
        {
            _oneRewaedPlaceHolder.AddWithScaling(oneRewardView);
        }

        public void SetOneRewardViewForFlyIcon(IOneRewardTierView oneRewardView)
        {
            _prsFlyIconHolder.AddWithScaling(oneRewardView);
        }

        /// <summary>
        /// Marks the player as elite; if the summary panel is up, the elite button is shown
        /// darkened to match the other dimmed controls.
        /// </summary>
        public void WithElite()
        {
            _hasElite = true;
            // The enabled flag has no effect here because ChangeEliteButtonState keeps the button
            // disabled once _hasElite is set.
            ChangeEliteButtonState(_summaryPanelShowed ? DarkUnlockedState : ShowUnLockedState, enabled: false);
        }

        /// <summary>
        /// Marks the player as not elite and shows the locked elite button enabled, so clicking it
        /// raises JoinEliteClicked.
        /// </summary>
        public void WithJoinElite()
        {
            _hasElite = false;
            ChangeEliteButtonState(ShowLockedState, enabled: true);
        }

        /// <summary>
        /// Fills the summary panel with the won reward and tier icon and shows it; wedgeNumber
        /// decides whether fireworks play.
        /// </summary>
        public void ShowWinRewards(RewardModel reward, IContentView rewardView, IOneRewardTierView oneRewardView, int wedgeNumber)
        {
            _rewardIconHolder.Hidden = false;
            _collectButton.Disabled = false;

            // Resets the panel to its default state first so the gold and layout states below are
            // applied to a known starting point.
            _summaryPanelStates.ToState(DefaultState);

            // Paid wheels also switch the panel to its gold look.
            if (IsPaidWheel)
            {
                _summaryPanelStates.ToState(GoldState);
            }

            _trsIconHolder.AddWithScaling(oneRewardView);

            // Style UI rewards go into the wide holder, which stretches horizontally to fit, and
            // show no amount text.
            if (reward.IsStyleUi())
            {
                _summaryPanelStates.ToState(StyledUiRewardState);
                _styledUiRewardHolder.AddWithScalingAndExpandContainerHorizontally(rewardView);
                _rewardAmountText.SetText(String.Empty);
            }
            else
            {
                _rewardIconHolder.AddWithScaling(rewardView);
                _rewardAmountText.SetText(reward.Amount.ToCommaSeparatedString());
                // Single-item reward types use the single layout; all other types show the comma
                // separated amount with the multiple layout.
                _summaryPanelStates.ToState(IsSingleReward(reward) ? SingleState : MultipleState);
            }

            ShowSummaryPanel(wedgeNumber);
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
        /// Moves a reward view from the summary panel icon to a target node along a curve while
        /// scaling it to the target's size; the view is always removed and disposed at the end,
        /// also on cancellation or error.
        /// </summary>
        public async Task FlyRewardAnimationAsync(IContentView rewardView, AbstractNode target, ContainerNode flyCanvas, CancellationToken token)
        {
            try
            {
                flyCanvas.AddChild(rewardView);

                // Kept invisible until the move starts, so it does not show at its initial place
                // for a frame.
                rewardView.Content.Visible = false;

                // Waits one frame pass before reading bounding rects and positions for the
                // animation.
                await Game.NextFrameActionPass;

                // The largest draw order places the flying view above the other children it is
                // drawn with.
                rewardView.Content.DrawOrder = int.MaxValue;

                try
                {
                    // Uniform scale that fits the view inside the target's size in both
                    // directions.
                    var scale     = Stretch.CalculateScale(StretchMode.Uniform, StretchDirection.Both, target.BoundingRect.Size().ToSizeF(), rewardView.Content.BoundingRect.Size().ToSizeF());
                    // Start and end points are converted from world positions into the fly
                    // canvas's own coordinates, which the move action uses.
                    var startPos  = flyCanvas.TransformModel.InvertTransformVector(_rewardIconHolder.TransformModel.WorldTransform.Position);
                    var targetPos = flyCanvas.TransformModel.InvertTransformVector(target.TransformModel.WorldTransform.Position);

                    // Visibility, the curved move and the scale start together; the inner control
                    // points are 0.85 of the start and 1.1 of the target, so a start of (100, 200)
                    // gives a first control point of (85, 170).
                    await new Monosyne.Actions.Parallel(new FuncIntervalAction(() => rewardView.Content.Visible = true),
                        new CubicBezierMoveAction(rewardView.Content, DailyWheelView.FlyRewardAnimationDurationMs, startPos, startPos * 0.85f, targetPos * 1.1f, targetPos),
                        rewardView.Content.GetScaleAction(scale, DailyWheelView.FlyRewardAnimationDurationMs)).StartActionAsync(Content.GetFramePulse(), token);
                }
                finally
                {
                    // Detached from the canvas while keeping the view alive; the outer finally
                    // disposes it.
                    flyCanvas.RemoveChild(rewardView, ComponentRemoveMode.ChangeParent);
                }
            }
            finally
            {
                // Disposes the view even if adding it or waiting for the frame threw.
                rewardView?.Dispose();
            }
        }

        /// <summary>
        /// Wraps the given purchase view in an adapter bound to the spin button and forwards its
        /// text changes to the buy label.
        /// </summary>
        public void SetPurchaseButton(IContentView purchaseButtonView)
        {
            // The previous adapter is unsubscribed and disposed first, so replacing the button
            // does not leave an old handler writing to the buy label.
            if (_purchaseButtonAdapter != null)
            {
                _purchaseButtonAdapter.ButtonTextChanged -= OnPurchaseButtonTextChanged;
                _purchaseButtonAdapter.Dispose();
            }

            _purchaseButtonAdapter = new PurchaseButtonViewAdapter(_spinButton, purchaseButtonView);
            _purchaseButtonAdapter.ButtonTextChanged += OnPurchaseButtonTextChanged;
        }

        /// <summary>
        /// Releases the circle view, any running fireworks and the banner content before the base
        /// class disposes the rest.
        /// </summary>
        protected override void OnDispose()
        {
            FreeCircleView();

            _fireworksProcessor.DisposeIfNotNull();

            _bannerHolder.RemoveAllChildren(ComponentRemoveMode.ChangeParentAndDispose);

            base.OnDispose();
        }

        /// <summary>
        /// Looks up every scene node the view uses by id, failing through the verify calls when one
        /// is missing, and then lets the base class finish initialization.
        /// </summary>
        protected override void InitializeComponents()
        {
            _viewStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("daily_wheel");
            _catStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("cat");
            _logoStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("logo");

            _whleelWinEffectStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("win_effect");
            _circleBgStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("circle_bg");
            _circleHolder = _rootNode.FindByIdAndVerify<ContainerNode>("circle_placeholder");
            _wheelCircle = _rootNode.FindByIdAndVerify<AbstractNode>("circle");
            _wheelStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel");
            _wheelBgStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_bg");
            _spinButton = _rootNode.FindByIdAndVerify<ButtonNode>("spin_btn");
            _spinButtonStars = _spinButton.FindByIdAndVerify<IControlComponentHolder>("circle_stars");
            _eliteButton = _rootNode.FindByIdAndVerify<ButtonNode>("elite_btn");
            _nextLevelInfoButton = _rootNode.FindByIdAndVerify<ButtonNode>("next_level_info_btn");
            _nextLevelBonusStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("next_level_bonus");
            _levelText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("level_txt");
            _tooltipPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("tooltip_placeholder");
            LootTooltipPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("loot_tooltip_placeholder");
            _wedgesContainer = _rootNode.FindByIdAndVerify<ContainerNode>("wedges");

            _arrowStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_pointer");

            // Wedge placeholders are found by index, from wedge_ph_0 upward, and WithCircleView
            // pairs them with circle wedges in the same order.
            _wedgePhs = _wedgesContainer.FindByIndexFormat<ContainerNode>("wedge_ph_{0}").ToArray().VerifyElementsNotNullOrEmpty("wedge_ph");

            _oneRewaedPlaceHolder = _rootNode.FindByIdAndVerify<ContainerNode>("trs_icon_ph");
            _trsPanelStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("trs_states");
            // The status text, selected status and selected text arrays are parallel;
            // ForEachOneRewards uses the status text count as the window size and indexes the
            // other two with the same index.
            _statusTexts = _rootNode.FindByIndexFormat<AbstractTextRendererNode>("status_txt_{0}").ToArray().VerifyElementsNotNullOrEmpty("status_txt_");
            _selectedStatuses = _rootNode.FindByIndexFormat<IControlComponentHolder>("select_status_{0}").ToArray().VerifyElementsNotNullOrEmpty("select_status_");
            _selectedStatusTexts = _rootNode.FindByIndexFormat<AbstractTextRendererNode>("status_txt_selected_{0}").ToArray().VerifyElementsNotNullOrEmpty("status_txt_selected_");

            var summaryPanel = _rootNode.FindByIdAndVerify<AbstractNode>("summary_panel");
            // The summary panel's states are read from a child with the same id as the panel
            // itself.
            _summaryPanelStates = summaryPanel.FindByIdAndVerify<IControlComponentHolder>("summary_panel");
            _collectButton = summaryPanel.FindByIdAndVerify<ButtonNode>("collect_btn");
            _rewardAmountText = summaryPanel.FindByIdAndVerify<AbstractTextRendererNode>("count");
            _rewardIconHolder = summaryPanel.FindByIdAndVerify<ContainerNode>("icon");

            _styledUiRewardHolder = summaryPanel.FindByIdAndVerify<ContainerNode>("styled_ui_collect_reward_ph");

            _trsIconHolder = summaryPanel.FindByIdAndVerify<ContainerNode>("trs_icon");
            _trsPercentText = summaryPanel.FindByIdAndVerify<AbstractTextRendererNode>("trs_percent");

            _bannerStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("promo");
            // The "promo" id is read both as a state holder and as a container, to get its states
            // and its child nodes.
            var bannerNode = _rootNode.FindByIdAndVerify<ContainerNode>("promo");
            _promoRewardContainer = bannerNode.FindByIdAndVerify<IControlComponentHolder>("promo_reward_container");
            _bannerRewardAmountText = bannerNode.FindByIdAndVerify<AbstractTextRendererNode>("reward_initial_amount_txt");
            _bannerHolder = _rootNode.FindByIdAndVerify<ContainerNode>("content");

            _buyText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("buy");

            _lootInfoButton = _rootNode.FindByIdAndVerify<ButtonNode>("info_button");

            _prsFly = _rootNode.FindByIdAndVerify<IControlComponentHolder>("prs_fly");
            // "prs_fly" is likewise read as a state holder, a container for event handlers and a
            // node for child lookup.
            _prsFlyContainer = _rootNode.FindByIdAndVerify<ContainerNode>("prs_fly");
            var prsFlyNode = _rootNode.FindByIdAndVerify<AbstractNode>("prs_fly");
            _prsFlyIconHolder = prsFlyNode.FindByIdAndVerify<ContainerNode>("trs_icon");
            _prsFlyPercentText = prsFlyNode.FindByIdAndVerify<AbstractTextRendererNode>("trs_percent");

            _wheelOpenExplosionStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_open_explosion");
            _shadowStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>(ShadowState);
            _soundsWheelStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("sounds_wheel");
            _ftuePointer = _rootNode.FindByIdAndVerify<IControlComponentHolder>("finger");

            _fireworksOverlay = _rootNode.FindByIdAndVerify<IControlComponentHolder>("fireworks_overlay_states");
            // The fireworks overlay node is used both for its states and as the container the
            // fireworks processor draws in.
            _fireworksHolder = _rootNode.FindByIdAndVerify<ContainerNode>("fireworks_overlay_states");

            base.InitializeComponents();
        }

        private void OnPurchaseButtonTextChanged(string text)
        {
            _buyText.SetText(text);
        }

        /// <summary>
        /// Completes the banner load only when the style was applied; a false result leaves the
        /// source pending.
        /// </summary>
        private async void CompleteBannerAfterStyleApplied(IStyleUiRemoteView styleUiRemoteView)
        {
            if (await styleUiRemoteView.AwaitStyleAppliedAsync())
            {
                _bannerLoadedTaskCompletionSource.TrySetResult(true);
            }
        }

        /// <summary>
        /// Called when the remote banner has loaded; it marks the banner ready and then centers and
        /// positions the content in its holder.
        /// </summary>
        private void OnBannerLoaded(RemoteResourceContentView view)
        {
            // Completed before any layout checks, so ShowBannerAsync continues even when the
            // layout steps below return early.
            _bannerLoadedTaskCompletionSource.TrySetResult(true);

            // Content with a zero-size rect has nothing to position.
            if (view.Content.BoundingRect.IsZero())
            {
                return;
            }

            // The origin at the content's midpoint makes scaling and moving act around its center.
            view.Content.TransformModel.Origin = view.Content.BoundingRect.GetMidpoint();

            // No repositioning when the holder has no size yet or already has the content's exact
            // rect.
            if (_bannerHolder.BoundingRect.IsZero() || _bannerHolder.BoundingRect == view.Content.BoundingRect)
            {
                return;
            }

            // Scale from the node's stretch mode, set to Uniform in EnsureBannerNodeCreated.
            var scale = Stretch.CalculateScale(_bannerRemoteResourceNode.StretchMode, StretchDirection.Both, _bannerHolder.BoundingRect.Size().ToSizeF(), view.Content.BoundingRect.Size().ToSizeF());

            // fit banner to parent height but the wide part falls ovet the parent
            var newBottom = _bannerHolder.BoundingRect.Height - view.Content.BoundingRect.Height * scale.Y;

            // Half the leftover height: a holder of 200 with content 100 high at scale 1.5 leaves
            // 200 − 150 = 50, so PositionY becomes 25.
            view.Content.TransformModel.PositionY = newBottom / 2;
        }

        /// <summary>
        /// Runs each time loop1 finishes entering; during Rotation it starts the next loop, and in
        /// every phase it raises LoopStepDone for StopAsync.
        /// </summary>
        private void OnLoopStepDone()
        {
            // Braking and Stop do not re-enter the loop state, which lets the spin end after the
            // current loop.
            if (_wheelRotationPhase == RotationPhase.Rotation)
            {
                _wheelStates.ToState(LoopState);
            }

            LoopStepDone();
        }

        /// <summary>
        /// Disables the button at once so it cannot be pressed twice; a propose-to-buy wheel starts
        /// the purchase instead of raising SpinClicked.
        /// </summary>
        private void OnSpinClicked()
        {
            SetSpinButtonDisable(true);

            // This path clicks the adapter set by SetPurchaseButton, so SetPurchaseButton has to
            // be called before spinning a propose-to-buy wheel.
            if (DataModel.Wheel.type == WheelSpinType.ProposeToBuySpin)
            {
                _purchaseButtonAdapter.DoClick();
                _spinButton.ToState(StartGoldState);
            }
            else
            {
                SpinClicked();
            }
        }

        /// <summary>
        /// Disables collect and plays its press animation before raising CollectClicked;
        /// ShowWinRewards enables it again for the next reward.
        /// </summary>
        private void OnCollectClicked()
        {
            _collectButton.Disabled = true;
            _collectButton.ToState(UpAnimState);

            CollectClicked();
        }

        /// <summary>
        /// Hides a shown banner and resets the banner state so the next PrepareBanner and
        /// ShowBannerAsync load it again.
        /// </summary>
        private async Task HideBannerAsync()
        {
            if (_bannerShowed)
            {
                _bannerShowed = false;
                // A new pending source makes any later ShowBannerAsync wait for the next load.
                _bannerLoadedTaskCompletionSource = new TaskCompletionSource<bool>();
                _bannerRemoteResourceNode = null;

                await _bannerStates.ToStateAsync(HideState);
            }
        }

        /// <summary>
        /// Starts the banner load, plays the tier bonus fly-in when the tier changed and has a
        /// positive percent, then shows the banner without waiting for it.
        /// </summary>
        private async Task ApplyRewardAndPromoAnimationAsync()
        {
            // PrepareBanner replaces the load source before its first await, so the
            // ShowBannerAsync call below waits for this load.
            PrepareBanner();

            // The fly-in plays only when the tier level changed and the multiplier table gives a
            // positive percent for the current tier.
            if (DataModel.WasTierLevelChanged && TryGetPrsPercentByTier(out var percent))
            {
                _prsFlyPercentText.SetText(string.Format(TrsPercentTextFormat, percent));

                // At the fly's "expand_circle_on" event, the container's event filters are
                // cleared, the spin button expands, and the wedges play their multiplication
                // animation once the button signals "reach_middle_of_circle".
                _prsFlyContainer.AddEventHandler("expand_circle_on", async _ =>
                {
                    _prsFlyContainer.EventFilters.Clear();

                    _spinButton.ToState("expand_circle_on");

                    await _spinButton.WaitUntilEventTriggeredAsync("reach_middle_of_circle");
                    Wedges.ForEach(w => w.ShowPrsMultiplicationAnimation());
                });

                // Waits for the fly show state to finish before collapsing the spin button circle
                // and raising PrsRewardsAnimationShown.
                await _prsFly.ToStateAsync(ShowState);
                _spinButton.ToState("expand_circle_off");

                PrsRewardsAnimationShown();
            }

            // The banner is shown without being awaited, so callers do not wait for the banner to
            // load.
            ShowBannerAsync().AvoidUnobserved();
        }

        /// <summary>
        /// Reward types listed here are shown with the single layout in ShowWinRewards; any other
        /// type uses the multiple layout with an amount.
        /// </summary>
        private static bool IsSingleReward(RewardModel reward)
        {
            return reward.Type == RewardType.Achievement
                   || reward.Type == RewardType.Collection
                   || reward.Type == RewardType.Frame
                   || reward.Type == RewardType.Dauber
                   || reward.Type == RewardType.Smilie
                   || reward.Type == RewardType.FreeCollection
                   || reward.Type == RewardType.BoostDaubAlert
                   || reward.Type == RewardType.BoostEliteConsumable
                   || reward.Type == RewardType.BoostDoubleXp
                   || reward.Type == RewardType.AlbumSticker
                   || reward.Type == RewardType.FreeRoundPerMode;
        }

        /// <summary>
        /// Starts loading the banner content from one source: the asset model first, then the style
        /// UI model, else the remote path; it returns early when there is no banner or one is
        /// shown.
        /// </summary>
        private async void PrepareBanner()
        {
            // Skipping while a banner is shown keeps the displayed banner and its completed load
            // source in place.
            if (!_dataModel.HasBanner || _bannerShowed)
            {
                return;
            }

            // Earlier banner content is removed and disposed before new content is added.
            _bannerHolder.RemoveAllChildren(ComponentRemoveMode.ChangeParentAndDispose);
            // Replaced before the first await, so a ShowBannerAsync started right after this call
            // waits for this load.
            _bannerLoadedTaskCompletionSource = new TaskCompletionSource<bool>();

            // The asset view is awaited; the source is completed only when that result is
            // complete.
            if (_dataModel.BannerAssetModel != null)
            {
                var viewResult = await _createAssetViewCommand.ExecuteAsync(_dataModel.BannerAssetModel, CancellationToken.None);
                if (viewResult.IsCompleted)
                {
                    var assetView = viewResult.Result;
                    _bannerHolder.AddChild(assetView);
                    _bannerLoadedTaskCompletionSource.TrySetResult(true);
                }
            }

            else if (_dataModel.BannerStyleUi != null)
            {
                // The style UI view is created at the holder's current size; the source is
                // completed later, once the style has been applied.
                if (_styleUiViewFactory.TryCreateRemoteView(_dataModel.BannerStyleUi, _bannerHolder.BoundingRect.Size(), out var styleUiRemoteView))
                {
                    CompleteBannerAfterStyleApplied(styleUiRemoteView);
                    _bannerHolder.AddChild(styleUiRemoteView);
                }
            }
            else
            {
                // The remote node is created when needed and loading starts by setting its path;
                // OnBannerLoaded completes the source.
                EnsureBannerNodeCreated();
                _bannerRemoteResourceNode.Path = _dataModel.BannerPath;
            }
        }

        /// <summary>
        /// Waits for the banner to load, sets the promo reward part, and then shows the banner
        /// once.
        /// </summary>
        private async Task ShowBannerAsync()
        {
            if (!_dataModel.HasBanner || _bannerShowed)
            {
                return;
            }

            // With no load started this source is the completed one, so the wait ends at once.
            await _bannerLoadedTaskCompletionSource.Task;

            // A positive multiplied amount shows the reward part with that number; a null reward
            // or an amount of zero or less hides it.
            if (_dataModel.PromoBannerReward?.MultipliedCreditsAmount > 0)
            {
                _bannerRewardAmountText.ChangeText(_dataModel.PromoBannerReward.MultipliedCreditsAmount.ToString());
                _promoRewardContainer.ToState("on");
            }
            else
            {
                _promoRewardContainer.ToState("off");
            }

            _bannerStates.ToState(ShowState);

            // Set only after the show state is entered, so PrepareBanner and ShowBannerAsync skip
            // until HideBannerAsync clears it.
            _bannerShowed = true;
        }

        /// <summary>
        /// Creates the remote banner node once and reuses it; after HideBannerAsync clears the
        /// reference, the next call builds a new node in the holder.
        /// </summary>
        private void EnsureBannerNodeCreated()
        {
            if (_bannerRemoteResourceNode == null)
            {
                _bannerRemoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(_rootNode.Game, _remoteResourceLoader, true);
                _bannerRemoteResourceNode.ViewLoaded += OnBannerLoaded;
                _bannerRemoteResourceNode.StretchMode = StretchMode.Uniform;
                _bannerHolder.AddChild(_bannerRemoteResourceNode);
            }
        }

        /// <summary>
        /// Clears Wedges, detaches the circle view from its holder and disposes it.
        /// </summary>
        private void FreeCircleView()
        {
            if (_circleView != null)
            {
                Wedges = null;

                _circleHolder.RemoveChild(_circleView, ComponentRemoveMode.ChangeParent);
                _circleView.Dispose();
            }
        }

        /// <summary>
        /// Looks up the current tier's percent in the multiplier table and returns true only for a
        /// positive value.
        /// </summary>
        private bool TryGetPrsPercentByTier(out int percent)
        {
            // Stays at -1 when the table is null, because the null-conditional call then skips the
            // lookup.
            percent = -1;

            _dataModel.TrsMultipliers?.TryGetValue((int)_oneRewardService.Tier, out percent);

            return percent > 0;
        }

        /// <summary>
        /// Opens the regular logo for normal and elite wheels and the gold logo for paid ones;
        /// other wheel types leave the logo as it is.
        /// </summary>
        private void LogoShow()
        {
            switch (_dataModel.Wheel.type)
            {
                case WheelSpinType.NormalSpin:
                case WheelSpinType.EliteSpin:
                    _logoStates.ToState(OpenRegularState);
                    break;
                case WheelSpinType.ProposeToBuySpin:
                case WheelSpinType.PaidSpin:
                    _logoStates.ToState(OpenGoldState);
                    break;
            }
        }

        private void LogoHide()
        {
            switch (_dataModel.Wheel.type)
            {
                case WheelSpinType.NormalSpin:
                case WheelSpinType.EliteSpin:
                    _logoStates.ToState(HideRegularState);
                    break;
                case WheelSpinType.ProposeToBuySpin:
                case WheelSpinType.PaidSpin:
                    _logoStates.ToState(HideGoldState);
                    break;
            }
        }

        /// <summary>
        /// Plays the appear sound state that matches the wheel type; other types play nothing.
        /// </summary>
        public void WheelAppearSound()
        {
            switch (_dataModel.Wheel.type)
            {
                case WheelSpinType.NormalSpin:
                    _soundsWheelStates?.ToState(RegularState);
                    break;
                case WheelSpinType.EliteSpin:
                    _soundsWheelStates?.ToState(EliteState);
                    break;
                case WheelSpinType.PaidSpin:
                    _soundsWheelStates?.ToState(GoldState);
                    break;
                case WheelSpinType.ProposeToBuySpin:
                    _soundsWheelStates?.ToState(ProposeState);
                    break;
            }
        }

        /// <summary>
        /// Shows the overlay and starts a new fireworks processor in its holder; HideFireworks
        /// stops and disposes it.
        /// </summary>
        private void ShowFireworks()
        {
            _fireworksOverlay.ToState(ShowState);
            _fireworksProcessor = _fireworksProcessorFactory(_fireworksHolder);
            _fireworksProcessor.Start();
        }

        /// <summary>
        /// The processor is disposed and cleared, so OnDispose and a later HideFireworks do nothing
        /// more to it.
        /// </summary>
        private void HideFireworks()
        {
            _fireworksOverlay.ToState(HideState);
            if (_fireworksProcessor != null)
            {
                _fireworksProcessor.Dispose();
                _fireworksProcessor = null;
            }
        }

        /// <summary>
        /// Sets the level on both the tooltip and the level label.
        /// </summary>
        private void FillNextLevel(int level)
        {
            _nextLevelTooltip.SetLevel(level);
            _levelText.SetText(level.ToString());
        }

        /// <summary>
        /// The level bonus changes state only for non-paid wheels with a positive next level and
        /// the next bonus boost flag set.
        /// </summary>
        private void ChangeLevelBonusState(string state)
        {
            if (DataModel.NextLevel > 0
                && !IsPaidWheel
                && DataModel.ShowNextBonusBoost)
            {
                _nextLevelBonusStates.ToState(state);
            }
        }

        /// <summary>
        /// Paid wheels keep the elite button unchanged; otherwise its state changes and it is
        /// enabled only when requested and the player is not elite.
        /// </summary>
        private void ChangeEliteButtonState(string state, bool enabled)
        {
            if (!IsPaidWheel)
            {
                _eliteButton.ToState(state);
                // For example enabled true with _hasElite true still leaves the button disabled.
                _eliteButton.Disabled = !enabled || _hasElite;
            }
        }

        /// <summary>
        /// Shows the reward panel and dims the level bonus and elite button while it is up; black
        /// and white wedges also start fireworks.
        /// </summary>
        private void ShowSummaryPanel(int wedgeNumber)
        {
            _summaryPanelShowed = true;

            _nextLevelInfoButton.Disabled = true;
            ChangeLevelBonusState(DarkLevelState);
            ChangeEliteButtonState(_hasElite ? DarkUnlockedState : DarkLockedState, enabled: false);

            _summaryPanelStates.ToState(ShowState);

            // wedgeNumber is read as a key of the wheel's wedges dictionary, the same way as in
            // GetWinEffectState.
            if (IsWedgeSupportFireworks(wedgeNumber))
            {
                ShowFireworks();
            }
        }

        /// <summary>
        /// Hides the panel only if it is shown, stopping fireworks and re-enabling the level info
        /// and elite buttons; otherwise it returns a completed task.
        /// </summary>
        private Task HideSummaryPanelAsync()
        {
            if (_summaryPanelShowed)
            {
                HideFireworks();

                _summaryPanelShowed = false;

                _nextLevelInfoButton.Disabled = false;
                // The elite button comes back enabled only when the player is not elite.
                _eliteButton.Disabled = _hasElite;

                return _summaryPanelStates.ToStateAsync(HideState);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Counts stop states from stop_0 upward until the first missing number; with stop_0,
        /// stop_1 and stop_2 present the result is 3.
        /// </summary>
        private int GetWheelStopStatesCount()
        {
            int stopStateId = 0;
            int count = 0;
            // A gap ends the count, so a state after a missing number is not counted.
            while (_wheelStates.StateMachine.FindStateById(string.Format(StopStateFormat, stopStateId++)) != null)
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Chooses the win effect: regular wedges get the medium effect, other wedges on a paid
        /// wheel the big one, and the rest the black or white effect by wedge type.
        /// </summary>
        private string GetWinEffectState(int wedgeNumber)
        {
            // wedgeNumber is a key of the wheel's wedges dictionary here.
            var wedgeType = _dataModel.Wheel.wedges[wedgeNumber].type;

            // Regular wedges get the medium effect on every wheel type.
            if (wedgeType == WedgeType.Regular)
            {
                return MediumWinEffectState;
            }

            // On a paid wheel every non-regular wedge gets the big effect, whatever its color.
            if (_dataModel.Wheel.type == WheelSpinType.PaidSpin)
            {
                return BigWinEffectState;
            }

            return wedgeType == WedgeType.Black ? BlackWinEffectState : WhiteWinEffectState;
        }

        /// <summary>
        /// Fireworks play only for black and white wedges; wedgeNumber is read as a key of the
        /// wheel's wedges dictionary.
        /// </summary>
        private bool IsWedgeSupportFireworks(int wedgeNumber)
        {
            var wedgeType = _dataModel.Wheel.wedges[wedgeNumber].type;

            return wedgeType == WedgeType.Black || wedgeType == WedgeType.White;
        }

        /// <summary>
        /// Plays the spin button's start animation for the wheel type.
        /// </summary>
        private void StartSpinButtonAnimation()
        {
            switch (_dataModel.Wheel.type)
            {
                case WheelSpinType.NormalSpin:
                    _spinButton.ToState(StartRegularState);
                    break;
                case WheelSpinType.EliteSpin:
                    _spinButton.ToState(StartElitState);
                    break;
                case WheelSpinType.PaidSpin:
                    _spinButton.ToState(StartGoldNowState);
                    break;
                case WheelSpinType.ProposeToBuySpin:
                    _spinButton.ToState(StartGoldState);
                    break;
            }
        }

        /// <summary>
        /// Returns the spin button to the idle state for the wheel type; it is called when the
        /// wheel changes and after every stop.
        /// </summary>
        private void UpdateSpinButtonState()
        {
            switch (_dataModel.Wheel.type)
            {
                case WheelSpinType.NormalSpin:
                    _spinButton.ToState(UpState);
                    break;
                case WheelSpinType.EliteSpin:
                    _spinButton.ToState(UpElitState);
                    break;
                case WheelSpinType.PaidSpin:
                    _spinButton.ToState(UpGoldNowState);
                    break;
                case WheelSpinType.ProposeToBuySpin:
                    _spinButton.ToState(UpGoldState);
                    break;
            }
        }

        /// <summary>
        /// Applies the look for the wheel type to the panels, background, arrow, cat and loot info
        /// button; the elite type also switches the circle background.
        /// </summary>
        private void InitViewStates()
        {
            switch (_dataModel.Wheel.type)
            {
                case WheelSpinType.NormalSpin:
                {
                    _trsPanelStates.ToState(DefaultState);
                    _wheelBgStates.ToState(DefaultState);
                    _arrowStates.ToState(DefaultState);
                    _summaryPanelStates.ToState(DefaultState);
                    _catStates.ToState(RegularState);
                    _lootInfoButton.ToState(DefaultState);
                    break;
                }
                case WheelSpinType.EliteSpin:
                {
                    _trsPanelStates.ToState(DefaultState);
                    _wheelBgStates.ToState(DefaultState);
                    _arrowStates.ToState(DefaultState);
                    _summaryPanelStates.ToState(DefaultState);
                    _catStates.ToState(RegularState);
                    _circleBgStates.ToState(ElitState);
                    _lootInfoButton.ToState(DefaultState);
                    break;
                }
                case WheelSpinType.PaidSpin:
                {
                    _trsPanelStates.ToState(GoldState);
                    _wheelBgStates.ToState(GoldState);
                    _arrowStates.ToState(GoldState);
                    _summaryPanelStates.ToState(GoldState);
                    _catStates.ToState(GoldState);
                    _wheelOpenExplosionStates?.ToState(GoldState);
                    _lootInfoButton.ToState(DefaultState);
                    break;
                }
                case WheelSpinType.ProposeToBuySpin:
                {
                    _trsPanelStates.ToState(GoldState);
                    _wheelBgStates.ToState(GoldState);
                    _arrowStates.ToState(GoldState);
                    _summaryPanelStates.ToState(GoldState);
                    _catStates.ToState(GoldState);
                    _wheelOpenExplosionStates?.ToState(GoldState);
                    // Only the propose-to-buy wheel can show the loot info button, and only when
                    // LootInfoVisible was set before the model was assigned.
                    _lootInfoButton.ToState(LootInfoVisible ? ShowState : DefaultState);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes each visible status text with its multiplier and marks the current tier's slot as
        /// selected.
        /// </summary>
        private void FillOneRewards()
        {
            var multipliers = _dataModel.TrsMultipliers;
            // The current tier id selects which slot gets the selected text and static state.
            int currentStatusId = (int)_dataModel.OneRewardTier;

            ForEachOneRewards((index, status) =>
            {
                // The multiplier table is indexed by status id, so it must contain every status
                // shown in the window.
                _statusTexts[index].SetText(string.Format(StatusFormatText, status.StatusLabel, multipliers[status.StatusId]));

                if (status.StatusId == currentStatusId)
                {
                    _selectedStatusTexts[index].SetText(string.Format(StatusFormatText, status.StatusLabel, multipliers[status.StatusId]));
                    _selectedStatuses[index].ToState(StaticState);
                }
            });
        }

        /// <summary>
        /// Highlights the current tier and shades the other visible tiers, and records that focus
        /// is on.
        /// </summary>
        private void FocusTrsAnimation()
        {
            _isTrsFocused = true;
            _shadowStates?.ToState(SelectState);

            int currentStatusId = (int)_dataModel.OneRewardTier;

            ForEachOneRewards((index, status) =>
            {
                _selectedStatuses[index].ToState(status.StatusId == currentStatusId ? SelectState : ShadowState);
            });
        }

        /// <summary>
        /// Reverses FocusTrsAnimation and does nothing if focus is not on, so repeated calls are
        /// harmless.
        /// </summary>
        private void DefocusTrsAnimation()
        {
            if (!_isTrsFocused)
            {
                return;
            }

            _isTrsFocused = false;
            _shadowStates?.ToState(UnselectState);

            int currentStatusId = (int)_dataModel.OneRewardTier;

            ForEachOneRewards((index, status) =>
            {
                _selectedStatuses[index].ToState(status.StatusId == currentStatusId ? UnselectState : UnshadowState);
            });
        }

        /// <summary>
        /// Calls the action for each visible slot with the status shown there, using a window of
        /// statuses that includes the current tier when possible.
        /// </summary>
        private void ForEachOneRewards(Action<int, StatusModel> action)
        {
            var statuses = _dataModel.OneRewardStatuses;
            int currentStatusId = (int)_dataModel.OneRewardTier;

            // The window is as wide as the smaller of the slot count and the status count.
            int length = Math.Min(_statusTexts.Length, statuses.Length);
            // The start is the current tier's index, moved back so the window ends at the last
            // status and never below 0; with 6 statuses, 4 slots and the current tier at 3, min(3,
            // 2) = 2 shows statuses 2 to 5, and a tier not found gives 0.
            int index = Math.Max(0, Math.Min(Array.FindIndex(statuses, s => s.StatusId == currentStatusId), statuses.Length - _statusTexts.Length));

            for (int i = 0; i < length; i++)
            {
                var status = statuses[i + index];
                action(i, status);
            }
        }

        /// <summary>
        /// Spin button disabled value saved by ShowWheel and put back by
        /// ApplyPrsRewardsAndSetupSpinButtonAsync.
        /// </summary>
        private bool _isSpinDisabled;

        /// <summary>
        /// Sets the spin button's disabled flag and switches its stars off or on to match.
        /// </summary>
        private void SetSpinButtonDisable(bool value)
        {
            // Only a real change touches the button, so the stars animation is not restarted when
            // the value is already set.
            if (_spinButton.Disabled != value)
            {
                _spinButton.Disabled = value;
                _spinButtonStars.ToState(value ? "stars_off" : "stars_on");
            }
        }

        /// <summary>
        /// Removes the highlight when the tier level changed, because the fly-in animation shows
        /// the new tier; otherwise it highlights the current tier.
        /// </summary>
        private void ResolveFocusOnTrs()
        {
            if (DataModel.WasTierLevelChanged)
            {
                DefocusTrsAnimation();
            }
            else
            {
                FocusTrsAnimation();
            }
        }
    }
}
