/*
 * Declares the asynchronous calls for one pick-pack instance, chosen by id: loading its data,
 * buying a pack, buying points and closing. Each of these four returns an IOperationResult that
 * wraps a SaveUpDataModel. SendImpressionAsync takes no view context or token and returns a plain
 * Task with no payload.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.PickPack.Communication.Dtos.Impressions;
using BB.Features.PickPack.Communication.Models;
using BB.Features.SaveUpGame.Common;
using Core;

namespace BB.Features.PickPack.Communication.Api
{
    internal interface IPickPackCommunicationService
    {
        Task<IOperationResult<SaveUpDataModel<PickPackMinigameModel>>> GetDataAsync(
            int id, IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// The result carries two model types: BuyPackModel for a purchase and FailedBuyPackModel
        /// for a failed one.
        /// </summary>
        Task<IOperationResult<SaveUpDataModel<BuyPackModel, FailedBuyPackModel>>> BuyPackAsync(
            int id, int packId, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> BuyPointsAsync(
            int id, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> CloseAsync(
            int id, IViewContext viewContext, CancellationToken token);

        Task SendImpressionAsync(int id, PickPackImpressions impression);
    }
}
