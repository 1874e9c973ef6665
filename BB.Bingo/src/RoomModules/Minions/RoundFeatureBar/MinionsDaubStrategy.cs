/*
 * Decides how cell presses daub and undaub while minions are active. IsStrategyApplicable stores
 * the press's power-up type in a field that CanDaub reads later, so the two calls must run in that
 * order for the same press. A press toggles the daub, except for initiators such as auto-daub,
 * free space, minions or grace, which only set it. With undaub active, a player's press that
 * leaves an invalid daub is reverted after a timeout. A valid daub collects the cell's mods with
 * animation and then applies XP.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.FakeDaub.Common;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Features.PowerUps.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar {
    internal class MinionsDaubStrategy : IDaubStrategy {
        private readonly IFakeDaubInfoProvider _fakeDaubInfoProvider;
        private readonly IMinionsInfoProvider _minionsInfoProvider;

        /// <summary>
        /// Overwritten by every applicability check, even when minions are inactive; it is the only
        /// state this strategy keeps between calls.
        /// </summary>
        private PowerUpType _appliedPowerUpType;

        public MinionsDaubStrategy(IFakeDaubInfoProvider fakeDaubInfoProvider, IMinionsInfoProvider minionsInfoProvider) {
            _fakeDaubInfoProvider = fakeDaubInfoProvider;
            _minionsInfoProvider = minionsInfoProvider;
        }

        public DaubStrategyPriority Priority => DaubStrategyPriority.Minions;

        public bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType) {
            _appliedPowerUpType = powerupType;

            return _minionsInfoProvider.IsActive;
        }

        /// <summary>
        /// Blocks only when undaub is active and the press came with the wild-daub power-up; even
        /// then an undaubed cell may be daubed by wild-daub or minions.
        /// </summary>
        public bool CanDaub(ICardCell cell, CellPressInitiator initiator) {
            // Example: undaub is active, the power-up is WildDaub, and the cell is already daubed,
            // so all three terms are false and the daub is refused.
            return !_fakeDaubInfoProvider.InfoModel.IsUndaubActive ||
                    _appliedPowerUpType != PowerUpType.WildDaub ||
                    (!cell.IsDaubed && (initiator == CellPressInitiator.WildDaubPowerUp || initiator == CellPressInitiator.Minions));
        }

        public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator) {
            // Example: a daubed cell pressed by the player gives false and clears the daub, but
            // the same cell hit by Minions stays daubed.
            cell.SetDaubState(
                !cell.IsDaubed ||
                initiator.In(CellPressInitiator.AutoDaubFeature, CellPressInitiator.FreeSpace, CellPressInitiator.Minions, CellPressInitiator.Grace));
        }

        public async Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token) {
            // Applies only to the player's own press (initiator NONE) on a cell that is daubed at
            // that moment.
            if (_fakeDaubInfoProvider.InfoModel.IsUndaubActive && cell.IsDaubed && initiator == CellPressInitiator.NONE) {
                // The wait is paced by the cell view's frame pulse and ends early if the token is
                // cancelled.
                await MonosyneTimer.WaitSafeAsync(_fakeDaubInfoProvider.InfoModel.UndaubTimeoutMs, cell.View.FramePulse, token);
                // Re-checked after the wait, because the cell may have been undaubed or made valid
                // meanwhile. Calling ProcessDaubClick with NONE on a daubed cell clears it.
                if (!token.IsCancellationRequested && cell.IsDaubed && !cell.IsValidDaubed) {
                    ProcessDaubClick(cell, initiator);
                }
            }
        }

        public bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator) {
            return true;
        }

        public bool DaubIsValid(ICardCell cell, CellPressInitiator initiator) {
            // Both flags are needed: the daub must be both present and valid.
            return cell.IsValidDaubed && cell.IsDaubed;
        }

        public async Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token) {
            await cell.CollectActiveModsAnimatedAsync(token);
            if (token.IsCancellationRequested) {
                return;
            }

            // Skipped if cancellation came during the mod collection, so XP is never applied
            // without the collection finishing.
            cell.ApplyXp();
        }
    }
}
