/*
 * Service layer for Blitzy Fortune calls. Each awaitable call returns an IOperationResult wrapping
 * a model rather than a DTO, and spinning and collecting take typed inputs, wheel models and won
 * wedges, in place of context dictionaries.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.BlitzyFortune.Communication.Model;
using BB.Features.BlitzyFortune.Modules.Retention.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using Core;

namespace BB.Features.BlitzyFortune.Communication
{
    internal interface IBlitzyFortuneCommunicationService
    {
        Task<IOperationResult<OpenBlitzyFortuneModel>> OpenBlitzyFortuneAsync(
            IViewContext viewContext,
            CancellationToken token);

        Task<IOperationResult<SpinResultModel>> SpinWheelsAsync(
            WheelModel[] wheelModels,
            IViewContext viewContext,
            CancellationToken token);

        Task<IOperationResult<CollectResultModel>> CollectSpinRewardsAsync(
            WonWedgeModel[] wonWedges,
            IViewContext viewContext,
            CancellationToken token);
        
        /// <summary>
        /// Returns void and takes no token, so a caller can neither await nor cancel the elite
        /// impression.
        /// </summary>
        void SendEliteUnlockImpression();
        /// <summary>
        /// Unlike the open, spin and collect calls, this takes no view context, only a cancellation
        /// token.
        /// </summary>
        Task<IOperationResult<FishGiftModel>> CollectFishGiftAsync(CancellationToken token);
    }
}
