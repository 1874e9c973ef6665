/*
 * Handles user-card squares whose modifier became Daub by attaching a themed daub mark. The
 * constructor passes the squares animations component to PvpDefaultDaubCardUpdaterBase. The
 * overrides supply the user's hammer and mole disappear animation views from the card views
 * factory. The theme comes from the current event in the data context on each call.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Cards.Updaters
{
    /// <summary>
    /// Представляет обработчик обновления карточки пользователя для квадратов неопознанного типа DEFAULT с типом камня DAUB
    /// </summary>
    internal class PvpUserDefaultDaubCardUpdater : PvpDefaultDaubCardUpdaterBase, IPvpUserCardUpdater
    {
        private readonly IPvpModifierViewsFactory _modifierViewsFactory;
        private readonly IPvpDataContext _context;
        private readonly IPvpCardViewsFactory _cardViewsFactory;

        public PvpUserDefaultDaubCardUpdater(IPvpSquaresAnimationsComponent squaresAnimationsComponent,
            IPvpModifierViewsFactory modifierViewsFactory, IPvpDataContext context,
            IPvpCardViewsFactory cardViewsFactory) : base(squaresAnimationsComponent)
        {
            _modifierViewsFactory = modifierViewsFactory;
            _context = context;
            _cardViewsFactory = cardViewsFactory;
        }

        #region Overrides of PvpSquareCardUpdaterBase

        protected override Task<IOperationResult<IPvpModifierView>> CreateModifierViewAsync(PvpSquareModel squareModel,
            CancellationToken token)
        {
            // The mark depends on the previous modifier. A square that was Mole and is now Daub
            // gets the star modifier; any other previous type gets the default daub modifier.
            return squareModel.PreviousModifier.Type != PvpSquareModifier.Mole
                ? _modifierViewsFactory.CreateUserDefaultDaubModifierAsync(_context.Event.ThemeName, token)
                : _modifierViewsFactory.CreateUserStarModifierAsync(_context.Event.ThemeName, token);
        }

        /// <summary>
        /// Only Daub squares are selected, whatever their previous modifier was.
        /// </summary>
        protected override bool IsSuitable(PvpSquareModel squareModel)
        {
            return squareModel.Modifier.Type == PvpSquareModifier.Daub;
        }

        /// <summary>
        /// Both animation overrides return the user variants from the card views factory.
        /// </summary>
        protected override Task<IOperationResult<IPvpOnSquareAnimation>> CreateHammerDisappearAnimationViewAsync(
            CancellationToken token)
        {
            return _cardViewsFactory.CreateUserHammerDisappearAnimationViewAsync(token);
        }

        protected override Task<IOperationResult<IPvpOnSquareAnimation>> CreateMoleDisappearAnimationViewAsync(
            CancellationToken token)
        {
            return _cardViewsFactory.CreateUserMoleDisappearAnimationViewAsync(token);
        }

        #endregion
    }
}
