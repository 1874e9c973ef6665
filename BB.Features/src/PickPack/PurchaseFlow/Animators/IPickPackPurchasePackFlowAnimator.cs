/*
 * Shows the cards of a bought pack in the minigame view. It returns an IOperationResult so the
 * purchase flow can check whether showing the cards succeeded.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Views;
using Core;

namespace BB.Features.PickPack.PurchaseFlow.Animators
{
    internal interface IPickPackPurchasePackFlowAnimator
    {
        Task<IOperationResult> ShowCardsAsync(IMinigameView minigameView, IReadOnlyList<CardModelBase> cards, PackModelBase pack, CancellationToken token);
    }
}
