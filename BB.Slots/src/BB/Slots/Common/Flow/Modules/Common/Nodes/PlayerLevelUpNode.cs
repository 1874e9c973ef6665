/*
 * Stopped-phase node that awaits the level-up popup and then reports success or cancellation from
 * the token.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Reels;
using System.Threading.Tasks;
using System.Threading;
using BB.Slots.Common.Flow.Modules.Common.Services;

namespace BB.Slots.Common.Flow.Modules.Common.Nodes
{
    internal class PlayerLevelUpNode : IFlowNode<EmptyNodeResult>
    {
        private readonly ILevelUpPopupFactory _levelUpPopupFactory;

        public static readonly IFlowTaskSource<PlayerLevelUpNode, EmptyNodeResult> TaskSource = 
            FlowTaskSource<PlayerLevelUpNode, EmptyNodeResult>.WithTask((s, a, t) => s.ExecuteAsync(t));

        public PlayerLevelUpNode(ILevelUpPopupFactory levelUpPopupFactory)
        {
            _levelUpPopupFactory = levelUpPopupFactory;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(CancellationToken token)
        {
            // The token is not passed to the popup, so cancellation only shows in the returned
            // result once the popup finishes.
            await _levelUpPopupFactory.ShowLevelUpPopupAsync();
            return EmptyNodeResult.FromTokenState(token);
        }
    }
}
