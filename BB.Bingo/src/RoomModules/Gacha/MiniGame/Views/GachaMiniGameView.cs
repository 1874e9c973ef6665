/*
 * Renders the gacha mini game's machine. The constructor looks up every node by its fixed id, so
 * the loaded layout must contain those ids. The view then exposes the spin button, the mixer items
 * and the timer duration to the caller. Animations work by moving named nodes through named states
 * and awaiting each transition. Views the caller hands in are put into placeholders for one
 * animation and then removed. FillLifes ties the spin button's clicks to the lives indicator, and
 * OnDispose undoes that link. Egg-bar state is set from a count, so every egg is either static or
 * empty outside animations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.RoomModules.Gacha.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    /// <summary>
    /// The gacha mini-game's screen: the spin button, the mixer with its prizes, the lives, the egg
    /// progress bar with its big prize, and the warning timer. It uses the node ids and states of the
    /// gacha round summary's view (GachaRewardSummaryView), which shows the same machine.
    /// </summary>
    internal class GachaMiniGameView : BingoMiniGameViewBase, IGachaMiniGameView
    {
        /// <summary>
        /// Duration of the fade-in that ShowAnimatedAsync plays.
        /// </summary>
        private const int StateChangingDuration = 350;
        /// <summary>
        /// These ids are looked up with FindById in the layout tree, so renaming a node breaks the
        /// lookup.
        /// </summary>
        private const string SpinButtonId = "spin_btn";
        private const string MachineStatesId = "machine_states";
        /// <summary>
        /// Formats filled with an index by FindByIndexFormat, for example mixer_item_0,
        /// mixer_item_1 and so on.
        /// </summary>
        private const string MixerItemIdFormat = "mixer_item_{0}";
        private const string EggIdFormat = "egg_{0}";
        private const string LivesId = "lives_ph";
        private const string TimerId = "timer_states";
        private const string AnimRewardsId = "anim_rewards";
        private const string RewardPlaceholderId = "reward_ph";
        private const string RewardTextId = "reward_txt";
        private const string MultiplierPlaceholderId = "multiplier_ph";
        private const string PrizeItemInnerId = "prize_item_inner";
        private const string PrizeIconPlaceholderId = "icon_ph";
        private const string SecondPrizeItemId = "chest_ph";
        private const string BigWinPanelHeaderTextId = "big_win_txt";
        private const string BigWinOldTextId = "big_win_old_txt";
        private const string BigWinId = "big_win";
        private const string BigWinTextId = "text_field";
        private const string BigWinFlyItemsId = "big_win_fly";

        /// <summary>
        /// Names of the states the nodes move to through ToState or ToStateAsync; they must match
        /// the states defined on those nodes.
        /// </summary>
        private const string SpinState = "spin";
        private const string ShakeState = "shake";
        private const string WinRewardState = "win_reward";
        private const string WinEggState = "win_egg";
        private const string PromoEggsPanelState = "promo";
        private const string EggStaticState = "static";
        private const string EggEmptyState = "empty";
        private const string EggWinState = "win";
        private const string BigWinAnimState = "anim";
        private const string BigWinEndState = "end";

        private readonly ControlNode _machineStates;
        private readonly ControlNode _animRewardsStates;
        private readonly ControlNode _eggsPanelHeaderStates;
        /// <summary>
        /// Eggs in index order; an egg's position in this list is its place on the progress bar.
        /// </summary>
        private readonly IReadOnlyList<ControlNode> _eggsNodes;
        private readonly ControlNode _bigWinStates;
        private readonly ContainerNode _livesHolder;
        private readonly ITimerComponent _timer;
        /// <summary>
        /// Filled by GetTimerDurationMs as an out value and passed to StartTimerAsync when the
        /// warning starts.
        /// </summary>
        private readonly int _timerSecondStatesCount;
        /// <summary>
        /// Set only by FillLifes; OnDispose checks it for null.
        /// </summary>
        private ILifesIndicator _lifesIndicator;

        public GachaMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            Button = rootNode.FindById<ButtonNode>(SpinButtonId);
            _machineStates = rootNode.FindById<ControlNode>(MachineStatesId);
            // Each mixer node is wrapped once here, so MixerItems is fixed for the view's
            // lifetime.
            MixerItems = rootNode.FindByIndexFormat<ContainerNode>(MixerItemIdFormat).Select(i => new MixerItemView(i)).ToArray();
            _eggsNodes = rootNode.FindByIndexFormat<ControlNode>(EggIdFormat).ToList();
            _livesHolder = rootNode.FindById<ContainerNode>(LivesId);
            _animRewardsStates = rootNode.FindById<ControlNode>(AnimRewardsId);
            _eggsPanelHeaderStates = rootNode.FindById<ControlNode>(PrizeItemInnerId);
            _bigWinStates = rootNode.FindById<ControlNode>(BigWinId);
            _timer = new TimerComponent(rootNode.FindById<IControlComponentHolder>(TimerId));
            // The duration is read from the timer's own states, not configured in code.
            TimerDurationMs = _timer.GetTimerDurationMs(out _timerSecondStatesCount);
        }

        public ButtonNode Button { get; }

        public IReadOnlyList<IMixerItemView> MixerItems { get; }

        public float TimerDurationMs { get; }

        public override Task ShowAnimatedAsync()
        {
            // The fade uses CancellationToken.None, so it always runs to the end once started.
            return ActionUtils.StartActionAsync(new FadeInAction(Content, StateChangingDuration), FramePulse, CancellationToken.None);
        }

        public override Task HideAnimatedAsync()
        {
            return Task.CompletedTask;
        }

        public async Task ShowTimeWarningAsync(CancellationToken token)
        {
            // The timer is shown before it starts counting through its second states.
            await _timer.ShowTimerAsync();
            await _timer.StartTimerAsync(token, _timerSecondStatesCount);
        }

        public async Task PlayPickAnimationAsync()
        {
            // The two awaits run in sequence, so the machine only shakes after the button reaches
            // its spin state.
            await Button.ToStateAsync(SpinState);
            await _machineStates.ToStateAsync(ShakeState);
        }

        public async Task PlayWinRewardAnimationAsync(IContentView rewardView, string rewardText)
        {
            var placeholder = _animRewardsStates.FindById<ContainerNode>(RewardPlaceholderId);
            // The reward view is disposed when the state ends, so the caller must not reuse it.
            placeholder.AddWithScaling(rewardView);
            _animRewardsStates.FindById<AbstractTextRendererNode>(RewardTextId).SetText(rewardText);
            await _animRewardsStates.ToStateAsync(WinRewardState);
            placeholder.RemoveChild(rewardView, ComponentRemoveMode.Dispose);
        }

        /// <summary>
        /// The won eggs fill the bar from index: the multiplier flies with the first, one bar item
        /// with each further egg.
        /// </summary>
        public async Task PlayWinEggAnimationAsync(int index, IGachaMultiplierView multiplierView, IReadOnlyList<IContentView> barItems)
        {
            // The multiplier flies during the win_egg state and is disposed afterwards.
            _animRewardsStates.FindById<ContainerNode>(MultiplierPlaceholderId).AddChild(multiplierView);
            multiplierView.ToFlyState();
            await _animRewardsStates.ToStateAsync(WinEggState);
            multiplierView.RemoveFromParent(ComponentRemoveMode.Dispose);

            // Step 0 is the egg at index itself; later steps use barItems shifted by one. For
            // example, index 2, two bar items and five eggs play eggs 2, 3 and 4; with only three
            // eggs, only egg 2 plays.
            for (var i = 0; i <= barItems.Count && index + i < _eggsNodes.Count; i++)
            {
                var eggNode = _eggsNodes[index + i];
                if (i > 0)
                {
                    eggNode.AddChild(barItems[i - 1]);
                }

                // Each egg plays its win state and then settles to static before the next egg
                // starts.
                await eggNode.ToStateAsync(EggWinState);
                await eggNode.ToStateAsync(EggStaticState);
                if (i > 0)
                {
                    // The bar item is disposed once its egg has settled.
                    barItems[i - 1].RemoveFromParent(ComponentRemoveMode.Dispose);
                }
            }
        }

        /// <summary>
        /// The egg bar's rewards stay in the panel; the copies fly out of the big win while its amount
        /// counts up.
        /// </summary>
        public async Task PlayBigWinAnimationAsync(long amount, IContentView[] rewardViews, IContentView[] rewardViewsForAnimation)
        {
            var flyItems = _bigWinStates.FindById<ContainerNode>(BigWinFlyItemsId);
            // The fly copies are added before the animation and only detached afterwards, not
            // disposed.
            foreach (var rewardView in rewardViewsForAnimation)
            {
                flyItems.AddWithScaling(rewardView);
            }

            // Only the first reward view is shown in the big win's icon placeholder.
            _bigWinStates.FindById<ContainerNode>(PrizeIconPlaceholderId).AddWithScaling(rewardViews[0]);
            _bigWinStates.FindById<AbstractTextRendererNode>(BigWinTextId).SetText(amount.ToString());
            await _bigWinStates.ToStateAsync(BigWinAnimState);
            await _bigWinStates.ToStateAsync(BigWinEndState);
            foreach (var rewardView in rewardViewsForAnimation)
            {
                rewardView.RemoveFromParent();
            }
        }

        public void UpdateEggsStates(int eggsAmount)
        {
            for (var i = 0; i < _eggsNodes.Count; i++)
            {
                // For example, with eggsAmount 3 and five eggs, eggs 0 to 2 become static and eggs
                // 3 and 4 become empty; a value above the egg count fills all of them.
                _eggsNodes[i].ToState(i < eggsAmount ? EggStaticState : EggEmptyState);
            }
        }

        /// <summary>
        /// One copy of the big prize flies from each egg of the bar.
        /// </summary>
        public int CalculateRewardsForBigWinAnimation()
        {
            return _eggsNodes.Count;
        }

        public void FillLifes(GachaMinigameModel model, ILifeAnimationView lifeAnimationView)
        {
            // Built from the maximum spins and the attempts already used; each spin-button click
            // then switches off one life.
            _lifesIndicator = new LifesIndicator(_livesHolder, model.MaxSpinsCount, model.AttemptsCount, lifeAnimationView);
            Button.Clicked += _lifesIndicator.SwitchOffOneLife;
        }

        public void FillEggProgress(GachaProgressBarModel progressBarModel, IContentView[] bigWinRewardView, bool hasPromo, string bigWinRewardText, string oldBigWinRewardText)
        {
            // At least one view is expected; the second, if present, goes to the chest
            // placeholder, and any further views are not shown.
            _eggsPanelHeaderStates.FindById<ContainerNode>(PrizeIconPlaceholderId).AddWithScaling(bigWinRewardView[0]);
            if (bigWinRewardView.Length > 1)
            {
                _eggsPanelHeaderStates.FindById<ContainerNode>(SecondPrizeItemId).AddWithScaling(bigWinRewardView[1]);
            }

            _eggsPanelHeaderStates.FindById<AbstractTextRendererNode>(BigWinPanelHeaderTextId).SetText(bigWinRewardText);
            // Only the promo state shows the old reward text; without promo the header keeps its
            // current state.
            if (hasPromo)
            {
                _eggsPanelHeaderStates.ToState(PromoEggsPanelState);
                _eggsPanelHeaderStates.FindById<AbstractTextRendererNode>(BigWinOldTextId).SetText(oldBigWinRewardText);
            }

            // Eggs start from the model's progress value, not from zero.
            UpdateEggsStates(progressBarModel.ProgressBarValue);
        }

        public void AddPromo(IGachaPromoTimerView promoTimerView)
        {
            // The promo timer is added only when the base view provides a holder; otherwise it is
            // not attached.
            if (TryGetPromoTimerViewHolder(out var holder))
            {
                holder.AddChild(promoTimerView);
            }
        }

        protected override void OnDispose()
        {
            // The click handler is detached before the indicator is disposed, so a later click
            // cannot reach the disposed indicator.
            if (_lifesIndicator != null)
            {
                Button.Clicked -= _lifesIndicator.SwitchOffOneLife;
                _lifesIndicator.Dispose();
            }

            base.OnDispose();
        }
    }
}
