/*
 * Handles user-card squares whose modifier is Mole by attaching the themed mole modifier view,
 * using the shared update flow of PvpSquareCardUpdaterBase.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Cards.Updaters
{
    /// <summary>
    /// Представляет обработчик обновления карточки пользователя для квадратов неопознанного типа DEFAULT с типом камня MOLE
    /// </summary>
    internal class PvpUserMoleCardUpdater : PvpSquareCardUpdaterBase, IPvpUserCardUpdater
    {
        private readonly IPvpModifierViewsFactory _modifierViewsFactory;
        private readonly IPvpDataContext _context;

        public PvpUserMoleCardUpdater(IPvpModifierViewsFactory modifierViewsFactory, IPvpDataContext context)
        {
            _modifierViewsFactory = modifierViewsFactory;
            _context = context;
        }

        #region Overrides of PvpSquareCardUpdaterBase

        protected override Task<IOperationResult<IPvpModifierView>> CreateModifierViewAsync(PvpSquareModel squareModel,
            CancellationToken token)
        {
            // Every mole square gets the same kind of view regardless of the square model. The
            // theme is read from the current event on each call.
            return _modifierViewsFactory.CreateUserMoleModifierAsync(_context.Event.ThemeName, token);
        }

        protected override bool IsSuitable(PvpSquareModel squareModel)
        {
            // Matches only the current Mole type. When such a square later turns into Daub, the
            // user daub updater shows a star instead of the default mark.
            return squareModel.Modifier.Type == PvpSquareModifier.Mole;
        }

        #endregion
    }
}
