/*
 * Daub updater base shared by the opponent and user sides: it accepts squares whose current
 * modifier is Daub and picks the animation from the modifier the square had before. When that was
 * a Hammer or a Mole, a subclass-supplied disappear animation is created and handed to the
 * injected squares animations component together with the base square update. The animation is
 * disposed once the flow finishes, and cancellation during creation ends the update without
 * touching the card.
 */
using BB.Assets;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Utils;
using Core;
using Core.Utils;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Duel.Modules.Cards.Updaters
{
    /// <summary>
    /// Represents a daub card updater for the opponent or for the user.
    /// </summary>
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Updaters.PvpSquareCardUpdaterBase" />
    internal abstract class PvpDefaultDaubCardUpdaterBase : PvpSquareCardUpdaterBase
    {
        /// <summary>
        /// Shared with subclasses only through the hammer and mole paths; it places the disappear
        /// animation over the square's index.
        /// </summary>
        private readonly IPvpSquaresAnimationsComponent _squaresAnimationsComponent;

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpDefaultDaubCardUpdaterBase"/> class.
        /// </summary>
        /// <param name="squaresAnimationsComponent">The squares animations component.</param>
        protected PvpDefaultDaubCardUpdaterBase(IPvpSquaresAnimationsComponent squaresAnimationsComponent)
        {
            _squaresAnimationsComponent = squaresAnimationsComponent;
        }

        /// <summary>
        /// Creates the animation view displayed on a hammer disappearing when a daub gets applied into a square.
        /// </summary>
        /// <param name="token">The token.</param>
        protected abstract Task<IOperationResult<IPvpOnSquareAnimation>> CreateHammerDisappearAnimationViewAsync(CancellationToken token);

        /// <summary>
        /// Creates the animation view displayed on a mole disappearing when a daub gets applied into a square.
        /// </summary>
        /// <param name="token">The token.</param>
        protected abstract Task<IOperationResult<IPvpOnSquareAnimation>> CreateMoleDisappearAnimationViewAsync(CancellationToken token);

        /// <inheritdoc />
        protected override bool IsSuitable(PvpSquareModel squareModel) => squareModel.Modifier.Type == PvpSquareModifier.Daub;

        /// <inheritdoc />
        protected override Task AnimateSquareAsync(PvpSquareModel squareModel, IPvpCardView cardView, bool withAnimation, CancellationToken token)
        {
            // IsSuitable has already required Modifier to be Daub, so only the previous modifier
            // decides the path; any other previous type, such as None, gets the plain base update.
            switch (squareModel.PreviousModifier.Type)
            {
                case PvpSquareModifier.Hammer:
                    return AnimateSquareWithHammerAsync(squareModel, cardView, withAnimation, token);
                case PvpSquareModifier.Mole:
                    return AnimateSquareWithMoleAsync(squareModel, cardView, withAnimation, token);
                default:
                    return base.AnimateSquareAsync(squareModel, cardView, withAnimation, token);
            }
        }

        private async Task AnimateSquareWithHammerAsync(PvpSquareModel squareModel, IPvpCardView cardView, bool withAnimation, CancellationToken token)
        {
            var creationResult = await CreateHammerDisappearAnimationViewAsync(token);

            // Checked after the await because creation may finish after cancellation; the created
            // view is released and the square is not updated at all in that case.
            if (token.IsCancellationRequested)
            {
                creationResult.DisposeIfCompleted();
                return;
            }

            if (creationResult.IsCompleted)
            {
                // The animation lives only for the flow; the using block disposes it after both
                // tasks have been awaited through Run.
                using (var squareAnimation = creationResult.Result)
                {
                    // For the hammer the base square update is registered before the on-square
                    // animation, the reverse of the mole order below.
                    await new global::Core.Utils.Flow(token)
                        .WithTask(() => base.AnimateSquareAsync(squareModel, cardView, withAnimation, token))
                        .WithTask(() => _squaresAnimationsComponent.ShowAnimationOnSquareAsync(squareModel.Index, squareAnimation, token))
                        .Run();
                }
            }
            else
            {
                // If the view could not be created the square still gets its normal update, just
                // without the disappear overlay.
                await base.AnimateSquareAsync(squareModel, cardView, withAnimation, token);
            }
        }

        private async Task AnimateSquareWithMoleAsync(PvpSquareModel squareModel, IPvpCardView cardView, bool withAnimation, CancellationToken token)
        {
            var creationResult = await CreateMoleDisappearAnimationViewAsync(token);

            if (token.IsCancellationRequested)
            {
                creationResult.DisposeIfCompleted();
                return;
            }

            if (creationResult.IsCompleted)
            {
                using (var squareAnimation = creationResult.Result)
                {
                    // Mole order: the on-square animation is registered first, then the base
                    // square update.
                    await new global::Core.Utils.Flow(token)
                        .WithTask(() => _squaresAnimationsComponent.ShowAnimationOnSquareAsync(squareModel.Index, squareAnimation, token))
                        .WithTask(() => base.AnimateSquareAsync(squareModel, cardView, withAnimation, token))
                        .Run();
                }
                
            }
            else
            {
                // Same fallback as the hammer path when creation did not complete.
                await base.AnimateSquareAsync(squareModel, cardView, withAnimation, token);
            }
        }
    }
}
