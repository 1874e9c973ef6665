/*
 * Drives one round screen of the collection mini-game, on top of the shared pick-game round view.
 * The constructor looks up every named node once, and later calls only switch their states and
 * texts. SetOutroWin fills the outro reward slots and picks the popup state from the count of
 * positive rewards and the count of collection items won. When the scene has no rewards container,
 * it writes only the coin total into every award text field instead.
 */
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.Common;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views
{
    internal class CollectionGameRoundView : PickGameRoundView, ICollectionGameRoundView
    {
        private readonly ControlNode _completionRewardControl;
        private readonly AbstractTextRendererNode _completionRewardText;
        private readonly List<AbstractTextRendererNode> _totalWinTexts;
        private readonly ControlNode _winTypeSounds;
        private readonly ControlNode _rewardsContainer;
        private readonly ControlNode _coinsRewardsContainer;

        public CollectionGameRoundView(ControlNode container, IEventSender rootEventSender,
            IPickGameNodesProvider nodesProvider, IPickGameWidgetsProvider widgetsProvider):
            base(container, rootEventSender, nodesProvider, widgetsProvider)
        {
            CollectionItemsPanel = container.FindById<ContainerNode>("collections_panel");
            _completionRewardControl = container.FindById<ControlNode>("completion_reward_cont");
            _completionRewardText = _completionRewardControl.FindById<AbstractTextRendererNode>("tf_reward");
            _totalWinTexts = container.FindAllById<AbstractTextRendererNode>("tf_awards");
            _winTypeSounds = container.FindById<ControlNode>("win_type_sounds");
            Instruction = container.FindById<ControlNode>("instruction_cont");
            _rewardsContainer = container.FindById<ControlNode>("outrowin_rewards_cont");
            // Null-conditional because the rewards container may be absent, and its absence sends
            // SetOutroWin down the plain coin text path.
            _coinsRewardsContainer = _rewardsContainer?.FindById<ControlNode>("rewards_cont");
            var collectedItemsContainer = container.FindById<ContainerNode>("collected_items_container");
            CollectionItemsStack = new CollectionItemsStack(collectedItemsContainer);
        }

        public ControlNode Instruction { get; }
        public ContainerNode CollectionItemsPanel { get; }
        public CollectionItemsStack CollectionItemsStack { get; }

        public void SetCollectionComplete()
        {
            _completionRewardControl.ToState("complete");
        }

        public void SetCompletionReward(int coinsReward)
        {
            _completionRewardControl.ToState("default");
            _completionRewardText.ChangeText(coinsReward.ToCommaSeparatedString());
        }

        private void SetRewardText(int index, int rewardId, long amount)
        {
            // Slot nodes are named by position, so reward_0 is the first filled slot, and a
            // missing slot is skipped.
            var rewardNode = _rewardsContainer.FindById<ContainerNode>($"reward_{index}");
            if (rewardNode != null)
            {
                // The state name carries the numeric value of the reward type.
                rewardNode.FindById<ControlNode>("reward").ToStateSafe($"reward_type_{rewardId}");
                rewardNode.ChangeText(amount.ToCommaSeparatedString(), "tf_awards");
            }
        }

        /// <summary>
        /// For example, 2 rewards and 3 items give reward_with_collection, any reward count with 0
        /// items gives reward, and 0 rewards with 3 items give collection.
        /// </summary>
        private string GetCompletePopupStateName(long rewardsCount, long collectionItemsCount)
        {
            if (rewardsCount > 0 && collectionItemsCount > 0)
                return "reward_with_collection";

            if (collectionItemsCount <= 0)
                return "reward";

            return "collection";
        }

        private void UpdateRewardsOnCompletePopup(Dictionary<PickGameRewardType, long> rewards)
        {
            var rewardsCount = 0;

            // Rewards go in ascending order of amount, and non-positive ones are skipped without
            // using a slot, so the slots stay contiguous. With amounts 0, 500 and 100, slot 0 gets
            // 100, slot 1 gets 500, and the count state is reward_count_2.
            foreach (var reward in rewards.OrderBy(x => x.Value))
            {
                if (reward.Value <= 0)
                    continue;

                SetRewardText(rewardsCount, (int) reward.Key, reward.Value);
                rewardsCount++;
            }

            _coinsRewardsContainer.ToStateSafe($"reward_count_{rewardsCount}");
        }

        public void SetOutroWin(Dictionary<PickGameRewardType, long> rewards, int collectionItemsCount)
        {
            if (_rewardsContainer != null)
            {
                UpdateRewardsOnCompletePopup(rewards);
                _rewardsContainer.ToState(GetCompletePopupStateName(rewards.Count(x => x.Value > 0), collectionItemsCount));
            }
            else
            {
                // Requires a Coins entry in the dictionary, because the indexer throws on a
                // missing key; other reward types are ignored on this path.
                _totalWinTexts.ChangeTexts(rewards[PickGameRewardType.Coins].ToCommaSeparatedString());
            }
        }

        public void PlayItemSound(PickAction action)
        {
            // Resets to default before each pick, so an action with no matching sound_N state ends
            // in the default state rather than the previous sound's state.
            _winTypeSounds.ToState("default");
            var soundName = $"sound_{(int)action}";
            if (_winTypeSounds.HasState(soundName))
            {
                _winTypeSounds.ToState(soundName);
            }
        }
    }
}
