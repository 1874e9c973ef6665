/*
 * Creates Hearts or Spades views asynchronously, each returned inside an OperationResult and each
 * cancellable by a token. The ladder and big-win rack are built inside a given container node from
 * parameter objects. The pre-round badge and round progress bar need only the token. The rewards
 * table takes an overall size, an icon size and separate horizontal and vertical alignment modes
 * for its rewards.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;
using BB.Bingo.RoomModules.HeartsOrSpades.PreRoundBadge;
using BB.Bingo.RoomModules.HeartsOrSpades.RoundProgressBar;
using BB.Bingo.RoomModules.HeartsOrSpades.Views;
using BB.Features.Rewards.Views.RewardsTable;
using Core;
using Monosyne;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common
{
    internal interface IHosViewsFactory
    {
        Task<OperationResult<IHosLadder>> CreateLadderAsync(
            ContainerNode containerNode,
            LadderParameters parameters,
            CancellationToken cancellationToken);

        Task<OperationResult<IBigWinRack>> CreateBigWinRewardRackAsync(
            ContainerNode containerNode,
            BigWinRackParameters parameters,
            CancellationToken cancellationToken);

        Task<OperationResult<IHosPreRoundBadgeView>> CreatePreRoundBadgeAsync(CancellationToken token);
        Task<OperationResult<IHosRoundProgressBarView>> CreateRoundProgressBarViewAsync(CancellationToken token);

        Task<OperationResult<IRewardsTableView>> CreateRewardTableViewAsync(
            Size size,
            Size iconSize,
            SegmentAlignMode horizontalRewardsAligningMode,
            SegmentAlignMode verticalRewardsAligningMode,
            CancellationToken token);
    }
}
