/*
 * Daub powerup for the user's card, supplying the user's data to the daub updater base. The slot
 * is looked up by the Daub type in the user's powerup model, and charging goes through that same
 * model. The fly modifier view comes from the powerup views factory, using the current event's
 * theme name. The hammer disappear animation comes from the card views factory. After all squares
 * are animated it raises a user powerup applied event for Daub.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Updaters;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Updaters
{
    internal class PvpUserDaubPowerupUpdater : PvpDaubPowerupUpdaterBase, IPvpUserCardUpdater
    {
        private readonly IPvpPowerupsInfoProvider _powerupsInfoProvider;
        private readonly IPvpPowerupsViewsFactory _powerupViewsFactory;
        private readonly IPvpCardViewsFactory _cardViewsFactory;
        private readonly IPvpDuelEventBus _eventBus;
        private readonly IPvpDataContext _context;

        public PvpUserDaubPowerupUpdater(IPvpPowerupFlyAnimator flyAnimator,
            IPvpPowerupsComponent powerupsComponent,
            IPvpSquaresAnimationsComponent squaresAnimationsComponent,
            IPvpPowerupsInfoProvider powerupsInfoProvider,
            IPvpDataContext context,
            IPvpPowerupsViewsFactory powerupViewsFactory, IPvpCardViewsFactory cardViewsFactory,
            IPvpDuelEventBus eventBus) : base(
            flyAnimator, powerupsComponent, squaresAnimationsComponent)
        {
            _powerupsInfoProvider = powerupsInfoProvider;
            _context = context;
            _powerupViewsFactory = powerupViewsFactory;
            _cardViewsFactory = cardViewsFactory;
            _eventBus = eventBus;
        }

        /// <summary>
        /// Returns false when the user has no Daub powerup, which stops UpdateAsync before any
        /// charge.
        /// </summary>
        protected override bool TryGetPowerupIndex(out int index) =>
            _powerupsInfoProvider.Powerups.User.TryGetIndex(PvpPowerupType.Daub, out index);

        protected override void AfterPowerupApplied()
        {
            // Raised only after every square animation has finished. A cancellation during the
            // icon animation skips it.
            _eventBus.Raise(new PvpUserPowerupAppliedEvent(PvpPowerupType.Daub));
            base.AfterPowerupApplied();
        }

        protected override void UsePowerup(int index, DateTime usageTime)
        {
            var model = _powerupsInfoProvider.Powerups.User;
            // An index past the end of the list is skipped silently, leaving the bar and the
            // cooldown unchanged.
            if (model.TryGetPowerup(index, out var powerup))
            {
                model.UsePowerup(powerup, usageTime);
            }
        }

        protected override Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateFlyModifierViewAsync(
            CancellationToken token)
        {
            // The theme name is read on each call, and the base calls this once per square.
            return _powerupViewsFactory.CreateUserDaubPowerupModifierViewAsync(_context.Event.ThemeName, token);
        }

        protected override Task<IOperationResult<IPvpOnSquareAnimation>>
            CreateHammerDisappearAnimationViewAsync(CancellationToken token)
        {
            // Unlike the modifier view, this animation view is requested without a theme name.
            return _cardViewsFactory.CreateUserHammerDisappearAnimationViewAsync(token);
        }
    }
}
