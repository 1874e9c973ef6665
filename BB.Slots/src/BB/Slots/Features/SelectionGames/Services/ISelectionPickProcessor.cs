/*
 * Processes a pick for a slot module asynchronously and yields an OperationResult that wraps a
 * SelectionPick of the model type.
 */
using BB.Slots.Common.Networking.Models;
using BB.Slots.Features.SelectionGames.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Features.SelectionGames.Services
{
    internal interface ISelectionPickProcessor<TModel> where TModel : ISelectionPickModel
    {
        /// <summary>
        /// args defaults to null, so callers may omit it, and the token lets them cancel the
        /// operation.
        /// </summary>
        Task<OperationResult<SelectionPick<TModel>>> ProcessPickAsync(SlotModule module, CancellationToken token, ProcessEventRequestArgs args = null);
    }
}
