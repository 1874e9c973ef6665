/*
 * Handles cell presses while the daub-by-colour mode is active. IsStrategyApplicable stores the
 * press's power-up type and reports whether the mode is on, and CanDaub later reads that stored
 * type, so the two must be called in that order for the same press. ProcessDaubClick sets the daub
 * state. ProcessInvalidDaubAsync undoes a wrong manual daub after a timeout in undaub mode.
 * ProcessValidDaubAsync collects the cell's mods before granting XP.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.FakeDaub.Common;
using BB.Bingo.RoomModules.DaubByColor.Common;
using BB.Features.PowerUps.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar
{
    internal class DaubByColorDaubStrategy : IDaubStrategy
    {
        private readonly IFakeDaubInfoProvider _fakeDaubInfoProvider;
        private readonly IDaubByColorInfoProvider _daubByColorInfoProvider;

        /// <summary>
        /// Shared between IsStrategyApplicable and CanDaub; each applicability check overwrites it,
        /// so CanDaub sees the type of the latest check.
        /// </summary>
        private PowerUpType _appliedPowerUpType;

        public DaubByColorDaubStrategy(
            IFakeDaubInfoProvider fakeDaubInfoProvider,
            IDaubByColorInfoProvider daubByColorInfoProvider)
        {
            _fakeDaubInfoProvider = fakeDaubInfoProvider;
            _daubByColorInfoProvider = daubByColorInfoProvider;
        }
        public DaubStrategyPriority Priority => DaubStrategyPriority.DaubByColor;
        public bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType)
        {
            _appliedPowerUpType = powerupType;

            return _daubByColorInfoProvider.IsActive;
        }

        public bool CanDaub(ICardCell cell, CellPressInitiator initiator)
        {
            // Daubing is blocked only when the undaub mode is on and the wild-daub power-up was the
            // one applied. Even then, a wild-daub or daub-by-colour press may still mark a cell
            // that is not yet daubed.
            return !_fakeDaubInfoProvider.InfoModel.IsUndaubActive || _appliedPowerUpType != PowerUpType.WildDaub
                   || (initiator == CellPressInitiator.WildDaubPowerUp || initiator == CellPressInitiator.DaubByColor) &&
                   !cell.IsDaubed;
        }

        public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator)
        {
            // An undaubed cell always becomes daubed; a daubed cell stays daubed for the listed
            // initiators, while any other initiator (for example Core) clears it.
            cell.SetDaubState(!cell.IsDaubed ||
                              initiator.In(CellPressInitiator.AutoDaubFeature,
                                  CellPressInitiator.FreeSpace,
                                  CellPressInitiator.DaubByColor,
                                  CellPressInitiator.Grace), true);
        }

        public async Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator,
            CancellationToken token)
        {
            // Only a manual Core press that left the cell daubed starts the delayed revert.
            if (_fakeDaubInfoProvider.InfoModel.IsUndaubActive && cell.IsDaubed &&
                initiator == CellPressInitiator.Core)
            {
                await MonosyneTimer.WaitSafeAsync(_fakeDaubInfoProvider.InfoModel.UndaubTimeoutMs,
                    cell.View.FramePulse, token);
                // State is checked again after the wait because cancellation or another press may
                // have changed the cell meanwhile; ProcessDaubClick with the same initiator then
                // clears the daub.
                if (!token.IsCancellationRequested && cell.IsDaubed && !cell.IsValidDaubed)
                {
                    ProcessDaubClick(cell, initiator);
                }
            }
        }

        public bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator)
        {
            return true;
        }

        public bool DaubIsValid(ICardCell cell, CellPressInitiator initiator)
        {
            // A valid daub needs the cell to be both daubed and marked valid.
            return cell.IsValidDaubed && cell.IsDaubed;
        }

        public async Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            await cell.CollectActiveModsAnimatedAsync(token);
            // If cancelled during the mod animation, no XP is applied.
            if (token.IsCancellationRequested)
            {
                return;
            }

            cell.ApplyXp();
        }
    }
}
