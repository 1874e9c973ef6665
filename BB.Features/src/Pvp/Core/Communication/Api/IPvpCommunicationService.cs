/*
 * Covers the same PvP operations as the raw API, but returns operation results that hold models
 * rather than response DTOs. Every call takes a cancellation token except SendImpressionAsync,
 * which takes a user id instead and returns a plain task. PurchaseArenaAsync yields a base model
 * type, so the value may be a derived model.
 */
using BB.Features.Pvp.Core.Communication.Dtos.Impressions;
using BB.Features.Pvp.Core.Communication.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Core.Communication.Api
{
    internal interface IPvpCommunicationService
    {
        Task<IOperationResult<PvpBuyTicketsModel>> BuyTicketsAsync(int id, CancellationToken token);
        Task<IOperationResult<PvpArenaPurchaseModelBase>> PurchaseArenaAsync(int id, int arenaId, CancellationToken token);
        Task<IOperationResult<PvpEventModel>> GetEventInfoAsync(int id, CancellationToken token);
        Task<IOperationResult<PvpDuelResultsModel>> ProcessDuelResultsAsync(int id, string gameId, CancellationToken token);
        Task<IOperationResult<PvpDuelResultsModel>> CompleteTutorialAsync(int id, CancellationToken token);
        Task SendImpressionAsync(int id, string userId, PvpImpressions impression);
        Task<IOperationResult<PvpCloseModel>> CloseAsync(int id, CancellationToken token);
    }
}
