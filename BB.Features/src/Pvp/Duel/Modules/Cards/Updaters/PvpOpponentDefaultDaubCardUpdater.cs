/*
 * Opponent-side daub updater that supplies the factories the base class needs: the modifier view
 * for the square and the hammer or mole disappear animations. The modifier view is built for the
 * current event's theme read from the shared data context at call time, so a theme change is
 * picked up on the next square. A square that was a Mole before being daubed shows the opponent
 * star modifier instead of the default daub.
 */
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Duel.Modules.Cards.Updaters
{
    /// <summary>
    /// Represents a daub card updater for the opponent.
    /// </summary>
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Updaters.PvpDefaultDaubCardUpdaterBase" />
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Updaters.IPvpOpponentCardUpdater" />
    internal class PvpOpponentDefaultDaubCardUpdater : PvpDefaultDaubCardUpdaterBase, IPvpOpponentCardUpdater
    {
        /// <summary>
        /// Builds the daub or star modifier view placed into the square.
        /// </summary>
        private readonly IPvpModifierViewsFactory _modifierViewsFactory;
        /// <summary>
        /// Read on each call for the event's theme name.
        /// </summary>
        private readonly Core.IPvpDataContext _context;
        /// <summary>
        /// Source of the opponent-specific disappear animations used by the base class.
        /// </summary>
        private readonly IPvpCardViewsFactory _cardViewsFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpOpponentDefaultDaubCardUpdater"/> class.
        /// </summary>
        /// <param name="squaresAnimationsComponent">The squares animations component.</param>
        /// <param name="modifierViewsFactory">The modifier views factory.</param>
        /// <param name="context">The contextual data store.</param>
        /// <param name="cardViewsFactory">The card views factory.</param>
        public PvpOpponentDefaultDaubCardUpdater(IPvpSquaresAnimationsComponent squaresAnimationsComponent, IPvpModifierViewsFactory modifierViewsFactory, Core.IPvpDataContext context, IPvpCardViewsFactory cardViewsFactory) : base(squaresAnimationsComponent)
        {
            _modifierViewsFactory = modifierViewsFactory;
            _context = context;
            _cardViewsFactory = cardViewsFactory;
        }

        /// <inheritdoc />
        protected override Task<IOperationResult<IPvpModifierView>> CreateModifierViewAsync(PvpSquareModel squareModel, CancellationToken token)
        {
            // Example: previous modifier Mole gives a star; previous Hammer or None gives the
            // default daub view.
            switch (squareModel.PreviousModifier.Type)
            {
                case PvpSquareModifier.Mole:
                    return _modifierViewsFactory.CreateOpponentStarModifierAsync(_context.Event.ThemeName, token);

                default:
                    return _modifierViewsFactory.CreateOpponentDefaultDaubModifierAsync(_context.Event.ThemeName, token);
            }
        }

        /// <inheritdoc />
        protected override bool IsSuitable(PvpSquareModel squareModel)
        {
            // Same rule as the base class: only squares whose current modifier is Daub are handled
            // here.
            return squareModel.Modifier.Type == PvpSquareModifier.Daub;
        }

        /// <inheritdoc />
        protected override Task<IOperationResult<IPvpOnSquareAnimation>> CreateHammerDisappearAnimationViewAsync(CancellationToken token)
        {
            // Opponent variant of the hammer animation; the base class owns and disposes the
            // result.
            return _cardViewsFactory.CreateOpponentHammerDisappearAnimationViewAsync(token);
        }

        /// <inheritdoc />
        protected override Task<IOperationResult<IPvpOnSquareAnimation>> CreateMoleDisappearAnimationViewAsync(CancellationToken token)
        {
            // Opponent variant of the mole animation, disposed by the base class after it plays.
            return _cardViewsFactory.CreateOpponentMoleDisappearAnimationViewAsync(token);
        }
    }
}
