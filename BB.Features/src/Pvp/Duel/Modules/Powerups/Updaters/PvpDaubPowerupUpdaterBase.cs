/*
 * Shared base for the daub powerup updaters, which act on squares whose modifier is now Jack. When
 * such a square had a Hammer before, it creates a hammer-disappear animation from the subclass. It
 * then plays that animation on the square together with the base fly animation. In every other
 * case it plays only the base fly animation.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Updaters
{
    internal abstract class PvpDaubPowerupUpdaterBase : PvpPowerupUpdaterBase
    {
        private readonly IPvpSquaresAnimationsComponent _squaresAnimationsComponent;

        protected PvpDaubPowerupUpdaterBase(
            IPvpPowerupFlyAnimator flyAnimator,
            IPvpPowerupsComponent powerupsComponent,
            IPvpSquaresAnimationsComponent squaresAnimationsComponent)
            : base(flyAnimator, powerupsComponent)
        {
            _squaresAnimationsComponent = squaresAnimationsComponent;
        }

        protected override bool IsSuitable(PvpSquareModel square)
        {
            // Only squares whose current modifier is Jack go through this updater.
            return square.Modifier.Type == PvpSquareModifier.Jack;
        }

        protected override async Task AnimateSquareAsync(PvpSquareModel squareModel, IPvpCardView cardView, AbstractNode iconNode, int order, CancellationToken token)
        {
            // The extra animation is needed only when a Hammer is being replaced. Any other
            // previous modifier goes straight to the plain fly path.
            if (squareModel.PreviousModifier.Type == PvpSquareModifier.Hammer)
            {
                var squareAnimationResult = await CreateHammerDisappearAnimationViewAsync(token);

                // If the duel is cancelled while the animation is being created, the result is
                // disposed if it was made. The method then returns without any fly animation.
                if (token.IsCancellationRequested)
                {
                    squareAnimationResult.DisposeIfCompleted();

                    return;
                }

                // If creating the animation did not complete, the fly animation still runs on its
                // own. The powerup landing is not lost because the hammer effect failed.
                if (squareAnimationResult.IsCompleted)
                {
                    var squareAnimation = squareAnimationResult.Result;

                    // The using block disposes the hammer animation only after the Flow finishes
                    // both tasks.
                    using (squareAnimation)
                    {
                        await new global::Core.Utils.Flow(token, $"{nameof(AnimateSquareAsync)}")
                            .WithTask(() => base.AnimateSquareAsync(squareModel, cardView, iconNode, order, token), null)
                            .WithTask(() => _squaresAnimationsComponent.ShowAnimationOnSquareAsync(squareModel.Index, squareAnimation, token), null)
                            .Run();
                    }
                }
                else
                {
                    await base.AnimateSquareAsync(squareModel, cardView, iconNode, order, token);
                }
            }
            else
            {
                await base.AnimateSquareAsync(squareModel, cardView, iconNode, order, token);
            }
        }

        /// <summary>
        /// Each side supplies its own hammer-disappear animation.
        /// </summary>
        protected abstract Task<IOperationResult<IPvpOnSquareAnimation>> CreateHammerDisappearAnimationViewAsync(CancellationToken token);
    }
}
