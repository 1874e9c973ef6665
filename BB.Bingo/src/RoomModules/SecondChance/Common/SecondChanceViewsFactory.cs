/*
 * Creates the second-chance badge view asynchronously, picking the BFF layout when the BFF module
 * is active and the regular layout otherwise. A completed creation is wrapped in a completed
 * OperationResult. Any other outcome falls through to an empty result, which callers detect
 * through IsCompleted.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.SecondChance.PreRoundBadge.View;

namespace BB.Bingo.RoomModules.SecondChance.Common
{
    internal class SecondChanceViewsFactory : ISecondChanceViewsFactory
    {
        private readonly IAsyncUiFactory _asyncUiFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public SecondChanceViewsFactory(IAsyncUiFactory asyncUiFactory, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _asyncUiFactory = asyncUiFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        public async Task<Core.OperationResult<ISecondChanceBadgeView>> CreateBadgeViewAsync(CancellationToken token)
        {
            if (_bffModuleInfoProvider.IsActive)
            {
                var view = await _asyncUiFactory.CreateAsync<SecondChanceBffBadgeView>(true, token);
                if (view.IsCompleted) return new Core.OperationResult<ISecondChanceBadgeView>(view.Result);
            }
            else
            {
                var view = await _asyncUiFactory.CreateAsync<SecondChanceBadgeView>(true, token);
                if (view.IsCompleted) return new Core.OperationResult<ISecondChanceBadgeView>(view.Result);
            }
            // Reached whenever the chosen creation did not complete; callers then see IsCompleted
            // as false.
            return new Core.OperationResult<ISecondChanceBadgeView>();
        }
    }
}
