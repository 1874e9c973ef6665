/*
 * Base for square daubers. DaubSquareAsync picks what to do from the square's modifier type: None
 * returns a completed task, Daub starts the subclass animation, and any other value throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Views;

namespace BB.Features.Pvp.Duel.Modules.Cards.Animators
{
    internal abstract class PvpSquaresDauberBase : IPvpSquaresDauber
    {
        /// <summary>
        /// Shared with subclasses, which read the theme name from Context.EventInfo and load dauber
        /// views through the factory.
        /// </summary>
        protected readonly IPvpDataContext Context;
        protected readonly IPvpDauberViewsFactory DauberViewsFactory;

        protected PvpSquaresDauberBase(IPvpDataContext context, IPvpDauberViewsFactory dauberViewsFactory)
        {
            Context = context;
            DauberViewsFactory = dauberViewsFactory;
        }

        #region IPvpSquaresDauber

        public Task DaubSquareAsync(PvpSquareModel squareModel, IPvpCardView cardView, CancellationToken token)
        {
            switch (squareModel.Modifier.Type)
            {
                case PvpSquareModifier.None:
                    return Task.CompletedTask;
                case PvpSquareModifier.Daub:
                    return StartDaubAnimationAsync(squareModel, cardView, token);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        /// <summary>
        /// Called only for Daub squares, with the caller's token passed on unchanged.
        /// </summary>
        protected abstract Task StartDaubAnimationAsync(PvpSquareModel squareModel, IPvpCardView cardView,
            CancellationToken token);
    }
}
