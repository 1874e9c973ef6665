/*
 * Win panel for meta challenge stages. Its show and hide animations are returned as actions, with
 * the show starting from a given node.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.MetaChallenge.Common.Views
{
    internal interface IMetaChallengeWinPanelComponent
    {
        RewardsComponent RewardsComponent { get; }

        AbstractAction GetShowAnimation(int stageIndex, AbstractNode fromNode);

        AbstractAction GetHideAnimation();

        /// <summary>
        /// Awaits a reward fly animation that takes stage and reward indexes, the reward views, a
        /// target node, a fly canvas and a cancellation token.
        /// </summary>
        Task FlyRewardAnimationAsync(
            int stageIndex, 
            int rewardIndex,
            IContentView[] rewardViews, 
            AbstractNode target, 
            ContainerNode flyCanvas,
            CancellationToken token);
    }
}
