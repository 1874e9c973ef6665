/*
 * Drives the round-summary panel for gacha rewards by switching named states on nodes that are
 * found once in the constructor. Callers animate the slot machine, show the eggs bar and the big
 * win, and fill eggs. InitializeEggsPanel must run before IncreaseEggsAsync, because it records
 * how many eggs start filled and the increase continues from there. Egg filling wraps: when it
 * runs past the last egg, the panel is emptied and counting restarts from the first egg.
 * Fly-reward points are delegated to a points component built on the same root, and the big-win
 * count-up runs alongside the big-win animation on the content frame pulse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Gacha.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Content;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Gacha.RoundSummary.Views
{
    internal class GachaRewardSummaryView : RoundSummaryPartialViewBase, IGachaRewardSummaryView, IFlyRewardPointsContainer
    {
        /// <summary>
        /// Extra time added to the big-win animation length for the amount count-up.
        /// </summary>
        private const int IncreaseRewardTimeMs = 2000;
        /// <summary>
        /// Formats with {0} are used to find a numbered series of nodes.
        /// </summary>
        private const string MixerItemIdFormat = "mixer_item_{0}";
        private const string FlyRewardStartPointPlaceholderId = "reward_first_ph";
        private const string FlyRewardStartPointStatesPlaceholderId = "states_reward_ph";
        private const string FlyRewardAnouncePointPlaceholderId = "anounce_placeholder";
        private const string MachineStatesId = "machine_states";
        private const string SpinButtonId = "spin_btn";
        private const string AnimRewardsId = "anim_rewards";
        private const string PrizeItemInnerId = "prize_item_inner";
        private const string PrizeItemInnerRewardPhrId = "icon_ph";
        private const string SecondPrizeItemId = "chest_ph";
        private const string BigWinPanelHeaderTextId = "big_win_txt";
        private const string BigWinOldTextId = "big_win_old_txt";
        private const string EggIdFormat = "egg_{0}";
        private const string BigWinId = "big_win";
        private const string CollectParticlesId = "collect_partikles";
        private const string BigWinPopupTextId = "text_field";
        private const string BigWinPopupRewardPhId = "icon_ph";
        private const string EggsTextNodeId = "eggs_txt";
        private const string RootNodeId = "item_summary";

        private const string ShakeState = "shake";
        private const string CollectEggState = "collect_egg";
        private const string CollectEggHideState = "cllect_egg_end_anim";
        private const string PromoEggsPanelState = "promo";
        private const string EggStaticState = "static";
        private const string EggEmptyState = "empty";
        private const string EggWinState = "win";

        private const string ShowEggsBarState = "show_eggs";
        private const string PlayState = "play";
        private const string HideState = "hide";
        private const string HideEggsState = "hide_eggs";
        private const string StaticEggsBarState = "static_egg";

        private const string ShowBigWinState = "show_bw";
        private const string BigWinAnimState = "anim";
        private const string BigWinEndState = "end";

        private const string SecondPrizeItemAnimState = "chest_ph_anim";

        private const string SpinButtonSpinState = "spin";

        private const string CollectParticlesState = "collect";

        private const string ShowAdditionalRewardState = "anim";
        private const string RewardStartStatesPlaceholderStatesFormat = "item_{0}";

        private readonly ControlNode _machineStates;
        private readonly ControlNode _animRewardsStates;
        private readonly ControlNode _eggsPanelHeaderStates;
        private readonly IReadOnlyList<ControlNode> _eggsNodes;
        private readonly ControlNode _bigWinStates;
        private readonly ButtonNode _spinButton;
        private readonly ControlNode _collectParticlesStates;
        private readonly ControlNode _rootStates;
        private readonly IControlComponentHolder _additionalRewardStates;
        private readonly ContainerNode _additionalRewardPlaceholder;
        private readonly FlyRewardPointsComponent _flyRewardPointsComponent;
        /// <summary>
        /// Starting point for IncreaseEggsAsync; written by InitializeEggsPanel, IncreaseEggsAsync
        /// and ResetEggsPanel.
        /// </summary>
        private int _initializedEggsCount;

        public GachaRewardSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Each numbered mixer node is wrapped in its own MixerItemView.
            MixerItems = rootNode.FindByIndexFormat<ContainerNode>(MixerItemIdFormat).Select(i => new MixerItemView(i)).ToArray();
            _machineStates = rootNode.FindById<ControlNode>(MachineStatesId);
            _spinButton = rootNode.FindById<ButtonNode>(SpinButtonId);
            _animRewardsStates = rootNode.FindById<ControlNode>(AnimRewardsId);
            _eggsPanelHeaderStates = rootNode.FindById<ControlNode>(PrizeItemInnerId);
            _eggsNodes = rootNode.FindByIndexFormat<ControlNode>(EggIdFormat).ToList();
            _bigWinStates = rootNode.FindById<ControlNode>(BigWinId);
            _collectParticlesStates = rootNode.FindById<ControlNode>(CollectParticlesId);
            _rootStates = rootNode.FindById<ControlNode>(RootNodeId);
            // The additional reward animation holder is looked up by the SecondPrizeItemAnimState
            // id, while its placeholder lives under the eggs panel header.
            _additionalRewardStates = rootNode.FindById<IControlComponentHolder>(SecondPrizeItemAnimState);
            _additionalRewardPlaceholder = _eggsPanelHeaderStates.FindById<ContainerNode>(SecondPrizeItemId);
            // The big-win reward placeholder shares its icon id with the header's icon
            // placeholder, so each one is searched under its own parent to reach the right node.
            BigWinRewardPlacehodlder = _bigWinStates.FindById<ContainerNode>(PrizeItemInnerRewardPhrId);

            _flyRewardPointsComponent = new FlyRewardPointsComponent(rootNode);
        }

        public ContainerNode BigWinRewardPlacehodlder { get; }

        public IReadOnlyList<MixerItemView> MixerItems { get; }

        public async Task ShakeAsync()
        {
            // The spin button state finishes before the machine shake starts.
            await _spinButton.ToStateAsync(SpinButtonSpinState);
            await _machineStates.ToStateAsync(ShakeState);
        }

        public Task ToCollectEggAsync()
        {
            return _animRewardsStates.ToStateAsync(CollectEggState);
        }

        public Task PlayAsync()
        {
            return _rootStates.ToStateAsync(PlayState);
        }

        public void ToHide()
        {
            _rootStates.ToState(HideState);
        }

        public void ToHideEggs()
        {
            _rootStates.ToState(HideEggsState);
        }

        public void ToShowEggsBar()
        {
            _rootStates.ToState(ShowEggsBarState);
        }

        public void ToStaticEggsBar()
        {
            _rootStates.ToState(StaticEggsBarState);
        }

        public Task HideCollectEggAsync()
        {
            return _animRewardsStates.ToStateAsync(CollectEggHideState);
        }

        public void ToBigWinCollectState()
        {
            _collectParticlesStates.ToState(CollectParticlesState);
        }

        public Task AnimateAdditionalRewardAsync(CancellationToken cancellationToken)
        {
            return _additionalRewardStates.ToStateAsync(ShowAdditionalRewardState, cancellationToken);
        }

        public Task ShowBigWinAsync(IContentView rewardView, long amount, CancellationToken cancellationToken)
        {
            AddRewardWithScaling(BigWinRewardPlacehodlder, rewardView);

            var textLabel = _bigWinStates.FindById<AbstractTextRendererNode>(BigWinPopupTextId);

            // Three actions run in parallel: the root switches to the big-win state at once, the
            // big-win node plays its animation, and the amount counts up linearly from 0. With a
            // 1500 ms animation the count-up lasts 1500 + 2000 = 3500 ms, so it outlasts the
            // animation.
            return new Parallel(
                new FuncAction(delegate { _rootStates.ToState(ShowBigWinState); }, true),
                _bigWinStates.ChangeStateAndWait(BigWinAnimState),
                new AnimateTextLabelLongValueAction(textLabel, 0, amount, _bigWinStates.FindStateDuration(BigWinAnimState) + IncreaseRewardTimeMs, MathHelper.LinearLongInterpolationDelegate))
                .StartActionAsync(Content.GetFramePulse(), cancellationToken);
        }

        public void HideBigWin()
        {
            _bigWinStates.ToState(BigWinEndState);
        }

        public void InitializeEggsPanel(IReadOnlyList<IContentView> rewardViews, string rewardText, string oldRewardText, int initEggsCount, int wonEggsCount)
        {
            // The first reward view is required and goes into the header icon; a second view, if
            // given, goes into the chest placeholder, and any further views are ignored.
            var internalRewardIconPlaceholder = _eggsPanelHeaderStates.FindById<ContainerNode>(PrizeItemInnerRewardPhrId);
            AddRewardWithScaling(internalRewardIconPlaceholder, rewardViews[0]);

            if (rewardViews.Count > 1)
            {
                AddRewardWithScaling(_additionalRewardPlaceholder, rewardViews[1]);
            }

            _eggsPanelHeaderStates.FindById<AbstractTextRendererNode>(BigWinPanelHeaderTextId).SetText(rewardText);

            // A non-empty old reward text switches the header to the promo state and shows that
            // text.
            if (!string.IsNullOrEmpty(oldRewardText))
            {
                _eggsPanelHeaderStates.ToState(PromoEggsPanelState);
                _eggsPanelHeaderStates.FindById<AbstractTextRendererNode>(BigWinOldTextId).SetText(oldRewardText);
            }

            // The first initEggsCount eggs show as filled and the rest as empty; initEggsCount
            // must not exceed the number of egg nodes, or the index goes out of range.
            for (var i = 0; i < initEggsCount; i++)
            {
                _eggsNodes[i].ToState(EggStaticState);
            }

            for (var i = initEggsCount; i < _eggsNodes.Count; i++)
            {
                _eggsNodes[i].ToState(EggEmptyState);
            }

            // The multiplier label is shown only for more than one won egg, as in x3, and is
            // cleared otherwise.
            _animRewardsStates.FindById<AbstractTextRendererNode>(EggsTextNodeId).SetText(wonEggsCount > 1 ? $"x{wonEggsCount}" : string.Empty);

            // IncreaseEggsAsync continues filling from this count.
            _initializedEggsCount = initEggsCount;
        }

        public Task SetStartPlaceholderStateAsync(RewardModel reward, CancellationToken cancellationToken)
        {
            var startPointStatesPlaceholder = _rootNode.FindById<ControlNode>(FlyRewardStartPointStatesPlaceholderId);

            string state;
            // Amounts above 1 use the item_2 state, and all other amounts, including 0 and
            // negatives, use item_1.
            if (reward.Amount > 1)
            {
                state = string.Format(RewardStartStatesPlaceholderStatesFormat, 2);
            }
            else
            {
                state = string.Format(RewardStartStatesPlaceholderStatesFormat, 1);
            }

            return startPointStatesPlaceholder
                .ChangeStateAndWait(state)
                .StartActionAsync(Content.GetFramePulse(), cancellationToken);
        }

        public bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point)
        {
            // The reward type is ignored here and in TryGetFlyRewardAnouncePoint, so all rewards
            // share one start point and one announce point.
            return _flyRewardPointsComponent.TryCalculateWorldParamsRewardPoint(FlyRewardStartPointPlaceholderId, out point);
        }

        public bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point)
        {
            return _flyRewardPointsComponent.TryGetRewardPoint(FlyRewardAnouncePointPlaceholderId, out point);
        }

        public AbstractNode GetAnouncePlaceholder()
        {
            return _rootNode.FindById<AbstractNode>(FlyRewardAnouncePointPlaceholderId);
        }

        public async Task IncreaseEggsAsync(int count, CancellationToken cancellationToken)
        {
            var actions = new List<AbstractAction>();
            // A local counter tracks the next egg while the actions are built; the final count is
            // stored in the field only after the sequence completes.
            var filledEggsCount = _initializedEggsCount;
            for (var i = 0; i < count; i++)
            {
                var eggIndex = filledEggsCount;
                // With 5 eggs, 3 filled and count 4, eggs 3 and 4 are filled, then index 5 wraps
                // to 0 after a reset, and egg 1 follows, leaving the count at 2. The reset empties
                // every egg while the actions are still being built, before any of them plays.
                if (eggIndex >= _eggsNodes.Count)
                {
                    eggIndex = eggIndex % _eggsNodes.Count;
                    // Resetting sets the counter to 0, and filling continues from the first egg.
                    ResetEggsPanel();
                }
                filledEggsCount = eggIndex + 1;
                var eggNode = _eggsNodes[eggIndex];
                // Each egg flashes its win state and then settles in the static state, and the
                // eggs play one after another.
                actions.Add(new Sequence(
                    eggNode.ChangeStateAndWait(EggWinState),
                    eggNode.ChangeStateAndWait(EggStaticState)));
            }

            // A count of 0 or less builds no actions, so nothing plays and the stored count is
            // written back unchanged.
            if (actions.Any())
            {
                await new Sequence(actions).StartActionAsync(Content.GetFramePulse(), cancellationToken);
            }

            // Holds the eggs filled since the last reset, so it never exceeds the egg count.
            _initializedEggsCount = filledEggsCount;
        }

        private static void AddRewardWithScaling(ContainerNode parent, IContentView rewardView)
        {
            // Content with an empty bounding rectangle is added as is; otherwise it is scaled into
            // the parent, which expands horizontally.
            if (rewardView.Content.BoundingRect.IsEmpty())
            {
                parent.AddChild(rewardView);
            }
            else
            {
                parent.AddWithScalingAndExpandContainerHorizontally(rewardView);
            }

        }

        /// <summary>
        /// Empties every egg and zeroes the stored count; IncreaseEggsAsync calls it when filling
        /// runs past the last egg.
        /// </summary>
        private void ResetEggsPanel()
        {
            foreach (var eggNode in _eggsNodes)
            {
                eggNode.ToState(EggEmptyState);
            }

            _initializedEggsCount = 0;
        }
    }
}
