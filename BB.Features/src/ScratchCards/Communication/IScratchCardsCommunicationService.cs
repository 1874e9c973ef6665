/*
 * Counterpart to IScratchCardsApi with the same challenge-id keyed operations, plus
 * UpdateDataAsync, but results come back as OperationResult-wrapped models, not response types.
 * Data fetch, spending and the tutorial impression also take an IViewContext, while
 * UpdateDataAsync and ProcessCloseGameAsync do not. Every method takes a CancellationToken, and
 * closing the game yields a read-only collection of FeatureModel.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.ScratchCards.Models;
using Core;

namespace BB.Features.ScratchCards.Communication;

internal interface IScratchCardsCommunicationService
{
    Task<OperationResult<ScratchCardsModel>> GetDataAsync(int challengeId, IViewContext viewContext, CancellationToken token);

    Task<OperationResult<ScratchCardsModel>> UpdateDataAsync(int challengeId, CancellationToken token);

    Task<OperationResult<ScratchCardsSpendModel>> SpendPointsAsync(int challengeId, int cardNumber, IViewContext viewContext, CancellationToken token);

    Task<OperationResult<IReadOnlyCollection<FeatureModel>>> ProcessCloseGameAsync(int challengeId, CancellationToken token);

    Task<IOperationResult> ProcessTutorialImpressionAsync(int challengeId, IViewContext viewContext, CancellationToken token);
}
