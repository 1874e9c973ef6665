using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Cards.Updaters
{
    /// <summary>
    /// Represents a mole card updater for the opponent.
    /// </summary>
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Updaters.PvpSquareCardUpdaterBase" />
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Updaters.IPvpOpponentCardUpdater" />
    internal class PvpOpponentMoleCardUpdater : PvpSquareCardUpdaterBase, IPvpOpponentCardUpdater
    {
        private readonly IPvpModifierViewsFactory _modifierViewsFactory;
        private readonly Core.IPvpDataContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpOpponentMoleCardUpdater"/> class.
        /// </summary>
        /// <param name="modifierViewsFactory">The modifier views factory.</param>
        /// <param name="context">The contextual data store.</param>
        public PvpOpponentMoleCardUpdater(IPvpModifierViewsFactory modifierViewsFactory, Core.IPvpDataContext context)
        {
            _modifierViewsFactory = modifierViewsFactory;
            _context = context;
        }

        /// <inheritdoc />
        protected override Task<IOperationResult<IPvpModifierView>> CreateModifierViewAsync(PvpSquareModel squareModel, CancellationToken token)
        {
            // Every mole uses the theme's opponent mole view, whatever the square held before.
            return _modifierViewsFactory.CreateOpponentMoleModifierAsync(_context.Event.ThemeName, token);
        }

        /// <inheritdoc />
        protected override bool IsSuitable(PvpSquareModel squareModel)
        {
            // Picks only squares whose current modifier is Mole; mole-to-daub changes go to the
            // daub updater.
            return squareModel.Modifier.Type == PvpSquareModifier.Mole;
        }
    }
}
