using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Cards.Updaters
{
    /// <summary>
    /// Represents a free space card updater for the opponent.
    /// </summary>
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Updaters.PvpSquareCardUpdaterBase" />
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Updaters.IPvpOpponentCardUpdater" />
    internal class PvpOpponentFreeSpaceCardUpdater : PvpSquareCardUpdaterBase, IPvpOpponentCardUpdater
    {
        private readonly IPvpModifierViewsFactory _modifierViewsFactory;
        private readonly Core.IPvpDataContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpOpponentFreeSpaceCardUpdater"/> class.
        /// </summary>
        /// <param name="modifierViewsFactory">The modifier views factory.</param>
        /// <param name="context">The contextual data store.</param>
        public PvpOpponentFreeSpaceCardUpdater(IPvpModifierViewsFactory modifierViewsFactory, Core.IPvpDataContext context)
        {
            _modifierViewsFactory = modifierViewsFactory;
            _context = context;
        }

        /// <inheritdoc />
        protected override Task<IOperationResult<IPvpModifierView>> CreateModifierViewAsync(PvpSquareModel squareModel, CancellationToken token)
        {
            // The free space view is chosen only by the event theme name; other square data is not
            // used.
            return _modifierViewsFactory.CreateOpponentFreeSpaceModifierAsync(_context.Event.ThemeName, token);
        }

        /// <inheritdoc />
        protected override bool IsSuitable(PvpSquareModel squareModel)
        {
            // Picks only squares whose current modifier is FreeSpace, so the previous modifier is
            // ignored.
            return squareModel.Modifier.Type == PvpSquareModifier.FreeSpace;
        }
    }
}
