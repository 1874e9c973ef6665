/*
 * Puts server calls for the mini-game behind cancellable async methods. Kick results, the
 * buy-boost feature for a view context, and city updates come back as OperationResult values. The
 * two impression sends return bare tasks with no result.
 */
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Controllers;
using BB.Features.Communication.City.Model;
using BB.Features.FeaturedSystem.Features.Model;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Service
{
    internal interface IWomenSoccerCommunicationService
    {
        /// <summary>
        /// Takes goal-gates points, while the kick call on IWomenSoccerApi takes an aim progress
        /// instead.
        /// </summary>
        Task<OperationResult<WomenSoccerKickResultModel>> GetKickResultAsync(int goalGatesPoints, CancellationToken token);
        Task<OperationResult<FeatureModel>> GetBuyBoostFeatureAsync(IViewContext viewContext, CancellationToken cancellationToken);
        Task<OperationResult<CheckUpdateCityResponse>> GetCityUpdatesAsync(CancellationToken token);
        Task SendMiniGameShotTooltipImpressionAsync(CancellationToken token);
        Task SendMiniGameTutorialPopupImpressionAsync(CancellationToken token);
    }
}
