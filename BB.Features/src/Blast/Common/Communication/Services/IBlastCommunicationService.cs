/*
 * Exposes the same four operations as IBlastApi, but each also takes a view context and a
 * cancellation token. Each returns an IOperationResult wrapping a SaveUpDataModel, so a caller
 * checks success before reading the model.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Blast.Common.Models;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common;
using Core;

namespace BB.Features.Blast.Common.Communication.Services
{
    internal interface IBlastCommunicationService
    {
        Task<IOperationResult<SaveUpDataModel<BlastInfoModel>>> SendTutorialImpressionAsync(
            int blastId, bool wasSkipped, IViewContext viewContext, CancellationToken cancellationToken);

        Task<IOperationResult<SaveUpDataModel<BlastDataModel>>> GetDataAsync(
            int blastId, IViewContext viewContext, CancellationToken cancellationToken);

        Task<IOperationResult<SaveUpDataModel<BlastPickCellModel>>> PickCellAsync(
            int blastId, int cellIndex, IViewContext viewContext, CancellationToken cancellationToken);

        /// <summary>
        /// Closing the game yields an array of FeatureModel rather than a Blast-specific model.
        /// </summary>
        Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> ProcessCloseGameAsync(
            int blastId, IViewContext viewContext, CancellationToken cancellationToken);
    }
}
