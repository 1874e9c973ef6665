/*
 * Opponent-side whack-a-mole updater, which acts on squares whose modifier is now Hammer. It looks
 * up the WhackAMole powerup in the opponent's powerups model and marks it used at the given time.
 * It creates the opponent's whack-a-mole fly view for the current theme. It has no
 * hammer-disappear step, so it uses the base fly animation unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Modules.Cards.Updaters;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Updaters
{
    internal class PvpOpponentWhackAMolePowerupUpdater : PvpPowerupUpdaterBase, IPvpOpponentCardUpdater
    {
        private readonly IPvpPowerupsInfoProvider _powerupsInfoProvider;

        private readonly IPvpDataContext _context;

        private readonly IPvpPowerupsViewsFactory _powerupViewsFactory;

        public PvpOpponentWhackAMolePowerupUpdater(
            IPvpPowerupFlyAnimator flyAnimator,
            IPvpPowerupsComponent powerupsComponent,

            IPvpPowerupsInfoProvider powerupsInfoProvider,

            IPvpDataContext context,

            IPvpPowerupsViewsFactory powerupViewsFactory)
            : base(flyAnimator, powerupsComponent)
        {
            _powerupsInfoProvider = powerupsInfoProvider;

            _context = context;

            _powerupViewsFactory = powerupViewsFactory;
        }

        protected override bool IsSuitable(PvpSquareModel square)
        {
            // Only squares whose current modifier is Hammer go through this updater. That is the
            // same case in which the daub updaters play their hammer-disappear animation.
            return square.Modifier.Type == PvpSquareModifier.Hammer;
        }

        protected override bool TryGetPowerupIndex(out int index)
        {
            // Reads the model the config processor stored, so Process must already have run.
            // Returns false when the opponent has no WhackAMole powerup.
            return _powerupsInfoProvider.Powerups.Opponent.TryGetIndex(PvpPowerupType.WhackAMole, out index);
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
            // The theme name comes from the current event, so the view is loaded from the theme
            // bundle this module declares.
            return _powerupViewsFactory.CreateOpponentWhackAMolePowerupModifierViewAsync(_context.Event.ThemeName, token);
        }
    }
}
