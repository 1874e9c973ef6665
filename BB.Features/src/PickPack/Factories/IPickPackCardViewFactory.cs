/*
 * Asynchronously builds one ViewsSet of card views from a list of card models. The set is wrapped
 * in an IOperationResult, so callers must check for success before using the views.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Views.Cards;
using BB.Features.Utils;
using Core;

namespace BB.Features.PickPack.Factories
{
    internal interface IPickPackCardViewFactory
    {
        Task<IOperationResult<ViewsSet<ICardView>>> CreateViewsAsync(
            IReadOnlyList<CardModelBase> cards, CancellationToken token);
    }
}
