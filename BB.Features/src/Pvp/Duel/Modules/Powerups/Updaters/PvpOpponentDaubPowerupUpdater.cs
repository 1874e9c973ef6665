/*
 * Opponent-side daub updater. It looks up the Daub powerup in the opponent's powerups model and
 * marks it used at the given time. It creates the opponent's daub fly view for the current theme,
 * and gets the hammer-disappear animation from the card views factory. The module gives it the
 * opponent's component, fly animator and squares animation component.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Updaters;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Updaters
{
    internal class PvpOpponentDaubPowerupUpdater : PvpDaubPowerupUpdaterBase, IPvpOpponentCardUpdater
    {
        private readonly IPvpPowerupsInfoProvider _powerupsInfoProvider;

        private readonly IPvpDataContext _context;

        private readonly IPvpPowerupsViewsFactory _powerupViewsFactory;
        private readonly IPvpCardViewsFactory _cardViewsFactory;

        public PvpOpponentDaubPowerupUpdater(
            IPvpPowerupFlyAnimator flyAnimator,
            IPvpPowerupsComponent powerupsComponent,
            IPvpSquaresAnimationsComponent squaresAnimationsComponent,

            IPvpPowerupsInfoProvider powerupsInfoProvider,

            IPvpDataContext context,

            IPvpPowerupsViewsFactory powerupViewsFactory,
            IPvpCardViewsFactory cardViewsFactory)
            : base(flyAnimator, powerupsComponent, squaresAnimationsComponent)
        {
            _powerupsInfoProvider = powerupsInfoProvider;

            _context = context;

            _powerupViewsFactory = powerupViewsFactory;
            _cardViewsFactory = cardViewsFactory;
        }

        /// <summary>
        /// Reads the model the config processor stored, so Process must already have run. Returns
        /// false when the opponent has no Daub powerup.
        /// </summary>
        protected override bool TryGetPowerupIndex(out int index)
        {
            return _powerupsInfoProvider.Powerups.Opponent.TryGetIndex(PvpPowerupType.Daub, out index);
        }

        protected override void UsePowerup(int index, System.DateTime usageTime)
        {
            var powerupsOwner = _powerupsInfoProvider.Powerups.Opponent;

            // If the index no longer maps to a powerup, nothing is marked as used.
            if (powerupsOwner.TryGetPowerup(index, out var powerup))
            {
                powerupsOwner.UsePowerup(powerup, usageTime);
            }
        }

        protected override Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateFlyModifierViewAsync(CancellationToken token)
        {
            // The theme name comes from the current event, so the fly view matches the theme whose
            // bundle the resources provider names.
            return _powerupViewsFactory.CreateOpponentDaubPowerupModifierViewAsync(_context.Event.ThemeName, token);
        }

        protected override Task<IOperationResult<IPvpOnSquareAnimation>> CreateHammerDisappearAnimationViewAsync(CancellationToken token)
        {
            // This uses the opponent variant, so the hammer disappears with the opponent card's
            // animation.
            return _cardViewsFactory.CreateOpponentHammerDisappearAnimationViewAsync(token);
        }
    }
}
