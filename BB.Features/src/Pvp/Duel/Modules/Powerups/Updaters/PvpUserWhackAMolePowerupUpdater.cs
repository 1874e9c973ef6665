/*
 * Whack-a-mole powerup for the user's card, built directly on the generic updater base. It targets
 * squares whose modifier is a hammer, and finds and charges the WhackAMole slot in the user's
 * powerup model. It creates fly modifier views themed by the current event, and announces the use
 * on the duel event bus once all squares are done.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Cards.Updaters;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Updaters
{
    internal class PvpUserWhackAMolePowerupUpdater : PvpPowerupUpdaterBase, IPvpUserCardUpdater
    {
        private readonly IPvpPowerupsInfoProvider _powerupsInfoProvider;
        private readonly IPvpPowerupsViewsFactory _powerupViewsFactory;
        private readonly IPvpDuelEventBus _eventBus;
        private readonly IPvpDataContext _context;

        public PvpUserWhackAMolePowerupUpdater(IPvpPowerupFlyAnimator flyAnimator,
            IPvpPowerupsComponent powerupsComponent,
            IPvpPowerupsInfoProvider powerupsInfoProvider,
            IPvpDataContext context, IPvpPowerupsViewsFactory powerupViewsFactory, IPvpDuelEventBus eventBus) : base(
            flyAnimator, powerupsComponent)
        {
            _powerupsInfoProvider = powerupsInfoProvider;
            _context = context;
            _powerupViewsFactory = powerupViewsFactory;
            _eventBus = eventBus;
        }

        /// <summary>
        /// Only hammer squares qualify. With none on the card, UpdateAsync returns before the
        /// powerup is charged.
        /// </summary>
        protected override bool IsSuitable(PvpSquareModel square) =>
            square.Modifier.Type == PvpSquareModifier.Hammer;

        /// <summary>
        /// False when the user's list has no WhackAMole entry.
        /// </summary>
        protected override bool TryGetPowerupIndex(out int index) =>
            _powerupsInfoProvider.Powerups.User.TryGetIndex(PvpPowerupType.WhackAMole, out index);

        protected override void AfterPowerupApplied()
        {
            // Raised only after all square animations complete; a cancellation before that skips
            // it.
            _eventBus.Raise(new PvpUserPowerupAppliedEvent(PvpPowerupType.WhackAMole));
            base.AfterPowerupApplied();
        }

        protected override void UsePowerup(int index, DateTime usageTime)
        {
            var model = _powerupsInfoProvider.Powerups.User;
            // If the index is not below the list count, nothing is charged and the cooldown is not
            // started.
            if (model.TryGetPowerup(index, out var powerup))
            {
                model.UsePowerup(powerup, usageTime);
            }
        }

        protected override Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateFlyModifierViewAsync(
            CancellationToken token)
        {
            // Called once per qualifying square, so each flight gets its own view.
            return _powerupViewsFactory.CreateUserWhackAMolePowerupModifierViewAsync(_context.Event.ThemeName, token);
        }
    }
}
