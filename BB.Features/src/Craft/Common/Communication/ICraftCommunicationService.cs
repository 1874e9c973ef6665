/*
 * Declares the craft mini-game's open, spend and close server calls. Each takes a craft id and a
 * cancellation token and returns an operation result wrapping a SaveUpDataModel.
 */
using BB.Controllers;
using BB.Features.Craft.Common.Models;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Craft.Common.Communication
{
    internal interface ICraftCommunicationService
    {
        Task<IOperationResult<SaveUpDataModel<CraftOpenGameModel>>> OpenGameAsync(int craftId, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult<SaveUpDataModel<CraftSpendSymbolsModel>>> SpendSymbolsAsync(int craftId, IViewContext viewContext, CancellationToken token);
        /// <summary>
        /// Unlike the other two calls, closing takes no view context and yields feature models
        /// instead of a craft model.
        /// </summary>
        Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> CloseGameAsync(int craftId, CancellationToken token);
    }
}
