/*
 * Thanksgiving communication contract: send a mini game tooltip impression, and fetch the
 * buy-boost feature model for a view context in an OperationResult; both are cancellable.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Service
{
    internal interface IThanksgivingCommunicationService
    {
        Task SendMiniGameTooltipImpressionAsync(CancellationToken token);

        Task<OperationResult<FeatureModel>> GetBuyBoostFeatureAsync(IViewContext viewContext, CancellationToken token);
    }
}
