/*
 * Applies a collection of square models to a card view at a given update time. withAnimation
 * defaults to true, so a caller must pass false to apply the update without animation.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Updaters
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Communication.Models;
    using BB.Features.Pvp.Duel.Modules.Cards.Views;

    internal interface IPvpCardUpdater
    {
        Task UpdateAsync(
            IReadOnlyCollection<PvpSquareModel> squares,
            IPvpCardView cardView,
            DateTime updateTime,
            CancellationToken token,
            bool withAnimation = true);
    }
}
