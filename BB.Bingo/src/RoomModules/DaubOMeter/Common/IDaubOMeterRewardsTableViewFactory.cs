/*
 * Builds the daub-o-meter rewards table and its item views from reward models and shared table
 * parameters. The results come back as a concrete OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Features.Models.Rewards;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;

namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    interface IDaubOMeterRewardsTableViewFactory
    {
        Task<OperationResult<IDaubOMeterRewardsTableView>> CreateAsync(RewardModel[] rewards, DaubOMeterRewardsTableParameters parameters, CancellationToken token);
        /// <summary>
        /// The reward view is passed in already created. BB.Assets is spelled out because the file
        /// has no using for it.
        /// </summary>
        Task<OperationResult<IDaubOMeterRewardsTableItemView>> CreateRewardsTableItemViewAsync(BB.Assets.IContentView rewardView, DaubOMeterRewardsTableParameters parameters, CancellationToken token);
    }
}
