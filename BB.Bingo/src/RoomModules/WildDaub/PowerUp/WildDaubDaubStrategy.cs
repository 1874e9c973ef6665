/*
 * Daub rules used while the wild daub power-up is active. The strategy applies to every press
 * except auto-daub ones, and it only lets the power-up's own forced press daub a cell that is not
 * yet daubed. A valid daub collects the cell's active mods, with animation unless one of them is a
 * matched dauber type according to the match-two-daubs provider. Invalid daubs do nothing.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.MatchTwoDaubs.Common;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp
{
    internal class WildDaubDaubStrategy : IDaubStrategy
    {
        private readonly IMatchTwoDaubsInfoProvider _matchTwoDaubsInfoProvider;

        public DaubStrategyPriority Priority => DaubStrategyPriority.WildDaub;

        public WildDaubDaubStrategy(IMatchTwoDaubsInfoProvider matchTwoDaubsInfoProvider)
        {
            _matchTwoDaubsInfoProvider = matchTwoDaubsInfoProvider;
        }

        public bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType)
        {
            // Auto-daub presses are excluded here, so this strategy never handles them.
            return powerupType == PowerUpType.WildDaub && initiator != CellPressInitiator.AutoDaubFeature;
        }

        public bool CanDaub(ICardCell cell, CellPressInitiator initiator)
        {
            // A plain CellClick fails this check; only WildDaubPowerUpController's ForcePress with
            // WildDaubPowerUp can daub.
            return initiator == CellPressInitiator.WildDaubPowerUp && !cell.IsDaubed;
        }

        public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator)
        {
            // This toggles the daub state, except that an auto-daub press always sets it. For
            // example, a daubed cell with CellClick becomes false, while a daubed cell with
            // AutoDaubFeature stays true.
            cell.SetDaubState(!cell.IsDaubed || initiator == CellPressInitiator.AutoDaubFeature);
        }

        public Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator)
        {
            return cell.IsValidDaubed;
        }

        /// <summary>
        /// Validity is read from the cell's own IsValidDaubed, just as for the daub sound.
        /// </summary>
        public bool DaubIsValid(ICardCell cell, CellPressInitiator initiator)
        {
            return cell.IsValidDaubed;
        }

        public async Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            // If any active mod is a matched dauber, the task stays null and the mods are
            // collected at once, without animation.
            var daubAnimationTask = !cell.ActiveMods().Any(m => _matchTwoDaubsInfoProvider.IsDaubersMatched(m.Type))
                ? cell.CollectActiveModsAnimatedAsync(token)
                : null;
            if (daubAnimationTask != null)
            {
                await daubAnimationTask;
            } else {
                cell.CollectActiveMods();
            }
        }
    }
}
