/*
 * Controls the regular (non-jackpot) win animation in the round summary. It writes the
 * comma-separated reward amount, holds a reward icon in a placeholder, and gives the world
 * position that reward fly-outs start from. Playback, hiding and hiding the icon each work by
 * switching a state on a different node: the root for play, the reward container for hide, and the
 * icon state node together with the container for hiding the icon. WithRewardIcon returns the view
 * itself so that calls can be chained.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    class BigWinRegularWinAnimView : RoundSummaryPartialViewBase, IBigWinRegularWinAnimView
    {
        private readonly AbstractTextRendererNode _rewardTxt;
        private readonly ContainerNode _rewardIconPlaceholder;
        private readonly IControlComponentHolder _rewardStates;
        private readonly AbstractNode _startPlaceholder;
        private readonly IControlComponentHolder _rewardIconState;
        private readonly IControlComponentHolder _stateNode;

        public BigWinRegularWinAnimView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardTxt = rootNode.FindById<AbstractTextRendererNode>("reward_txt");
            _rewardIconPlaceholder = rootNode.FindById<ContainerNode>("reward_icon_ph");
            _rewardStates = rootNode.FindById<IControlComponentHolder>("reward_cont");
            _startPlaceholder = rootNode.FindById("start_placeholder");
            _rewardIconState = rootNode.FindById<IControlComponentHolder>("reward_icon_state");
            // The `as` cast gives null when the root node is not a control holder. PlayAsync
            // relies on this value.
            _stateNode = rootNode as IControlComponentHolder;
        }

        public void SetAmount(int amount)
        {
            _rewardTxt.SetText(amount.ToCommaSeparatedString());
        }

        public Task HideAsync()
        {
            return _rewardStates.ToStateAsync("hide");
        }

        /// <summary>
        /// The reward type is not consulted. Every reward type starts from the same placeholder.
        /// </summary>
        public Vector2D GetFlyRewardStartPoint(RewardType type)
        {
            // Converts the placeholder's local origin to world coordinates.
            return _startPlaceholder.CalculateLocalToWorld(Vector2D.Zero);
        }

        public void HideRewardIcon()
        {
            // The icon and the amount sit under different state nodes, so both are switched.
            _rewardIconState.ToState("hide_icon");
            _rewardStates.ToState("hide_amount");
        }

        public IBigWinRegularWinAnimView WithRewardIcon(IContentView icon)
        {
            _rewardIconPlaceholder.AddWithScaling(icon, StretchMode.Proportional);
            return this;
        }

        public Task PlayAsync()
        {
            return _stateNode.ToStateAsync("play");
        }
    }
}
