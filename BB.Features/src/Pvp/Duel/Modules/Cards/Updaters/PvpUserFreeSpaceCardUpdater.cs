/*
 * Handles user-card squares whose modifier is FreeSpace by attaching the themed free-space
 * modifier view, using the shared update flow of PvpSquareCardUpdaterBase.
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
    /// Представляет обработчик обновления карточки пользователя для свободного квадрата
    /// </summary>
    internal class PvpUserFreeSpaceCardUpdater : PvpSquareCardUpdaterBase, IPvpUserCardUpdater
    {
        private readonly IPvpModifierViewsFactory _modifierViewsFactory;
        private readonly IPvpDataContext _context;

        public PvpUserFreeSpaceCardUpdater(IPvpModifierViewsFactory modifierViewsFactory, IPvpDataContext context)
        {
            _modifierViewsFactory = modifierViewsFactory;
            _context = context;
        }

        #region Overrides of PvpSquareCardUpdaterBase

        protected override Task<IOperationResult<IPvpModifierView>> CreateModifierViewAsync(PvpSquareModel squareModel,
            CancellationToken token)
        {
            // The square model is not consulted, so every free-space square gets the same kind of
            // view. The theme is read from the current event on each call.
            return _modifierViewsFactory.CreateUserFreeSpaceModifierAsync(_context.Event.ThemeName, token);
        }

        protected override bool IsSuitable(PvpSquareModel squareModel)
        {
            // Selection uses only the current modifier type; the previous one is ignored.
            return squareModel.Modifier.Type == PvpSquareModifier.FreeSpace;
        }

        #endregion
    }
}
