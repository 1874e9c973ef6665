/*
 * Creates the revealing-pack view for a pack model, tied to a given minigame view, and wraps it in
 * an IOperationResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Packs;
using Core;

namespace BB.Features.PickPack.Factories
{
    internal interface IPickPackRevealingPackViewFactory
    {
        /// <summary>
        /// The conversion variant takes no card list; CreateAsync also receives the cards the view
        /// will hold.
        /// </summary>
        Task<IOperationResult<IRevealingPackView>> CreateForConversionAsync(
            IMinigameView minigameView, PackModelBase packModel, CancellationToken token);

        Task<IOperationResult<IRevealingPackView>> CreateAsync(
            IMinigameView minigameView, IReadOnlyList<CardModelBase> cards, PackModelBase packModel, CancellationToken token);
    }
}
