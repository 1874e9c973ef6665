/*
 * Binds one ladder level model to its scene node. The constructor finds the fly, box,
 * little-reward and progress-position placeholders and writes the first current reward's amount as
 * comma-separated text. It also forces an optional external-rewards node into its default-only
 * state and hides the dust node when the level has no magic dust. Afterwards, callers may attach
 * an external rewards container, replace the reward text, get animated actions that pop or hide
 * the dust, or hide the whole level.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Linq;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder
{
    public class HammerLadderLevelComponent : IHammerLadderLevelComponent
    {
        private const string OnlyDefaultRewardAmountStateId = "only_ph";
        private const string RewardPlaceholderId = "start_fly";
        private const string ExternalRewardsId = "external_rewards";
        private const string CurrentAmountTextId = "amount";
        private const string CurrentTextHolderId = "value_tf";
        private const string LittleRewardPlaceholderId = "little_reward_ph";
        private const string ProgressLevelPositionPlaceholderId = "progress_level_position";
        private const string DustNodeId = "reward2";

        private const string HideLevelState = "hide";
        private const string HideDustState = "hide";
        /// <summary>
        /// "hide" is applied instantly at setup, while this state is played as a waitable action
        /// through GetHideDustAction.
        /// </summary>
        private const string HidingDustState = "hidding";
        private const string PopDustState = "pop";

        private readonly IControlComponentHolder _rootStatesNode;
        private readonly ControlNode _dustContainer;
        private readonly AbstractTextRendererNode _rewardTextNode;

        public HammerLadderLevelComponent(HammerMinigameLadderLevelModel levelModel, AbstractNode rootNode)
        {
            // Hide depends on the root node implementing IControlComponentHolder; with the
            // as-cast, any other node type leaves this null.
            _rootStatesNode = rootNode as IControlComponentHolder;
            DustAppearPlaceholder = rootNode.FindById<AbstractNode>(RewardPlaceholderId);
            BoxAppearPlaceholder = rootNode.FindById<ContainerNode>("ext_rewards_fly_wrapper_ph");
            LittleRewardPlaceholder = rootNode.FindById<ContainerNode>(LittleRewardPlaceholderId);
            ProgressLevelPositionPlaceholder = rootNode.FindById<AbstractNode>(ProgressLevelPositionPlaceholderId);

            // Each level model must carry at least one current reward, because First throws
            // InvalidOperationException on an empty sequence.
            string text = levelModel.CurrentRewards.First().Amount.ToCommaSeparatedString();
            _rewardTextNode = rootNode.FindById<ContainerNode>(CurrentAmountTextId)
                .FindById<AbstractTextRendererNode>(CurrentTextHolderId);
            _rewardTextNode.SetText(text);

            var externalRewardNode = rootNode.FindById<ControlNode>(ExternalRewardsId);
            // The external rewards node is optional in the layout; when it is absent, the
            // default-only state step is skipped.
            if (externalRewardNode != null)
            {
                externalRewardNode.ToState(OnlyDefaultRewardAmountStateId);
            }

            _dustContainer = rootNode.FindById<ControlNode>(DustNodeId);
            // Hiding happens at construction only; the pop and hide dust actions below stay
            // available whatever the model says.
            if (!levelModel.MagicDustAvailable)
            {
                _dustContainer.ToState(HideDustState);
            }
        }

        /// <summary>
        /// Stays null until SetExternalReward is called.
        /// </summary>
        public IHammerExternalRewardsContainerView ExternalRewardsContainer { get; private set; }
        public AbstractNode LittleRewardPlaceholder { get; }
        public AbstractNode ProgressLevelPositionPlaceholder { get; }

        public AbstractNode DustAppearPlaceholder { get; }
        public ContainerNode BoxAppearPlaceholder { get; }

        public void SetRewardText(string text) => _rewardTextNode.SetText(text);

        public void SetExternalReward(IHammerExternalRewardsContainerView view)
        {
            ExternalRewardsContainer = view;
            // The view must also implement IContentView, otherwise this cast throws
            // InvalidCastException.
            BoxAppearPlaceholder.AddWithScaling((IContentView)view);
        }

        public void Hide() => _rootStatesNode.ToState(HideLevelState);
        public AbstractAction GetPopDustAction() => _dustContainer.ChangeStateAndWait(PopDustState);
        public AbstractAction GetHideDustAction() => _dustContainer.ChangeStateAndWait(HidingDustState);
    }
}
