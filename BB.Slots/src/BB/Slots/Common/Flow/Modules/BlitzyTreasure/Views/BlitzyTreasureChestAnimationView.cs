/*
 * Plays the chest feature's animations on the chest_feature node: the chest appears and flies
 * down, a win meter rolls up, and the chest opens to show prizes. Each step is an awaitable state
 * transition, so callers set the order by awaiting one call before starting the next. The chest
 * variant comes from the active bet's reward subtype. Prize views are built through the slot views
 * factory and placed into numbered placeholders inside prizes_cont.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
    [SlotResource(SlotPackages.Main, "chest_feature.object")]
    internal class BlitzyTreasureChestAnimationView : UiControl, IBlitzyTreasureChestAnimationView
    {
        private readonly ControlNode _mainContainer;
        private readonly ControlNode _prizesContainer;
        private readonly IBettingManager _bettingManager;
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly IMachineSoundModel _soundModel;

        // ReSharper disable once SuggestBaseTypeForParameter
        public BlitzyTreasureChestAnimationView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IBettingManager bettingManager, ISlotViewsFactory slotViewsFactory, IMachineSoundModel soundModel)
            : base(rootNode, contentManager)
        {
            _mainContainer = rootNode.FindById<ControlNode>("chest_feature");
            _prizesContainer = rootNode.FindById<ControlNode>("prizes_cont");
            _bettingManager = bettingManager;
            _slotViewsFactory = slotViewsFactory;
            _soundModel = soundModel;
        }
        
        public async Task ShowChestAppearAnimationAsync()
        {
            // The chest variant is set before the appear transition so the matching chest is the
            // one that shows.
            BlitzyTreasureUtils.SetChestState(_mainContainer, _bettingManager.ActiveBet.RewardSubType);

            await _mainContainer.ToStateAsync("show_chest");
            await _mainContainer.ToStateAsync("fly_down");
        }

        public async Task ShowWinAmountAnimationAsync(long from, long to, RollupInfo info)
        {
            // A rollup that starts at zero clears the meter text first, so no earlier total is
            // visible during the win_chest transition.
            if (from == 0)
                NodeUtils.ChangeText(Content, string.Empty, "tf_total_win_meter");
            await _mainContainer.ToStateSafeAsync("win_chest");

            // The rollup runs only for a positive target that differs from the start; for a call
            // from 100 to 100, or to 0, only the win_chest state is reached.
            if (to > 0 && to != from)
            {
                var animator = new Animator(_mainContainer.FramePulse);
                _soundModel.GetCustomSound(info.SoundName).Play(true);
                animator.LinearDiscreteInterpolation(info.Duration, from, to,
                    value => NodeUtils.ChangeText(Content, value.ToCommaSeparatedString(), "tf_total_win_meter"));

                using (animator)
                    await animator.AnimateAsync();
            }
        }

        public async Task ShowChestOpenAnimationAsync(IReadOnlyList<RewardModel> rewards)
        {
            if (rewards.Count > 0)
            {
                for (var i = 0; i < rewards.Count; i++)
                {
                    var rewardModel = rewards[i];
                    var rewardView = _slotViewsFactory.CreateAndInitialize<IBlitzyTreasurePrizeView>();
                    rewardView.SetReward(rewardModel);

                    // Prize i goes into prize_placeholder{i}, which is emptied first so repeated
                    // opens do not stack views; the layout needs a placeholder for every reward
                    // index.
                    var placeholder = _prizesContainer.FindById<ContainerNode>($"prize_placeholder{i}");
                    placeholder.RemoveAllChildren();
                    placeholder.AddChild(rewardView);
                }

                // The prize container is reset to default before the count-specific transition,
                // such as prize3 for three rewards, which runs in parallel with open_chest.
                _prizesContainer.ToState(SlotStates.Default);

                await Task.WhenAll(_mainContainer.ToStateAsync("open_chest"),
                    _prizesContainer.ToStateAsync("prize" + rewards.Count));
            }
        }
    }
}
