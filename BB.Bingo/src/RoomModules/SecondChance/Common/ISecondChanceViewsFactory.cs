/*
 * Creates the second chance pre-round badge view asynchronously; the view comes back inside an
 * OperationResult, and the token cancels creation.
 */
using BB.Bingo.RoomModules.SecondChance.PreRoundBadge.View;
using Core;
using Monosyne;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.SecondChance.Common
{
    internal interface ISecondChanceViewsFactory
    {
        /// <summary>
        /// Создает View бейджа.
        /// </summary>
        Task<OperationResult<ISecondChanceBadgeView>> CreateBadgeViewAsync(CancellationToken token);
    }
}
