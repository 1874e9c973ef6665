/*
 * Decides how daubs behave on a card while merge is active: whether a press may daub, how a press
 * sets or clears a cell's daub, and what follows valid and invalid daubs. IsStrategyApplicable
 * records the power-up type that CanDaub reads later, so it must be called first for each press.
 * When undaub is enabled, an invalid daub made with initiator None is cleared after a timeout by
 * reusing ProcessDaubClick.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.FakeDaub.Common;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomModules.Merge.Common;
using BB.Features.PowerUps.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.Merge.Card
{
    internal class MergeDaubStrategy : IDaubStrategy
    {
        private readonly IFakeDaubInfoProvider _fakeDaubInfoProvider;
        private readonly IMergeInfoProvider _mergeInfoProvider;
        /// <summary>
        /// Power-up type from the latest applicability check, the state shared between
        /// IsStrategyApplicable and CanDaub.
        /// </summary>
        private PowerUpType _appliedPowerUpType;

        public MergeDaubStrategy(
            IFakeDaubInfoProvider fakeDaubInfoProvider,
            IMergeInfoProvider mergeInfoProvider)
        {
            _fakeDaubInfoProvider = fakeDaubInfoProvider;
            _mergeInfoProvider = mergeInfoProvider;
        }

        public DaubStrategyPriority Priority => DaubStrategyPriority.Merge;

        public bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType)
        {
            _appliedPowerUpType = powerupType;
            return _mergeInfoProvider.IsActive;
        }

        public bool CanDaub(ICardCell cell, CellPressInitiator initiator)
        {
            // Blocks a press only when undaub is active and the press uses WildDaub; then only a
            // WildDaub power-up press on an undaubed cell passes. Example: with undaub on,
            // WildDaub applied and initiator None, the result is false; with undaub off, the
            // result is true.
            return !_fakeDaubInfoProvider.InfoModel.IsUndaubActive ||
                   _appliedPowerUpType != PowerUpType.WildDaub ||
                   (initiator == CellPressInitiator.WildDaubPowerUp) && !cell.IsDaubed;
        }

        public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator)
        {
            var isfreeSpace = cell.Mods.Any(m => m.Type == BingoModifiers.FreeSpace);
            // Tapping an already daubed cell with other initiators gives false and undaubs it.
            // Auto-daub, free-space and grace presses always set the cell daubed.
            var needToActivate = !cell.IsDaubed || initiator.In(
                CellPressInitiator.AutoDaubFeature,
                CellPressInitiator.FreeSpace,
                CellPressInitiator.Grace);
            cell.SetDaubState(needToActivate, isfreeSpace);
        }

        public bool DaubIsValid(ICardCell cell, CellPressInitiator initiator) => cell.IsValidDaubed && cell.IsDaubed;

        public async Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            await cell.CollectActiveModsAnimatedAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            // XP is applied only after the mod collection animation finishes without cancellation.
            cell.ApplyXp();
        }

        public async Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            // Only daubed cells pressed with initiator None are reverted, and only when undaub is
            // active.
            if (_fakeDaubInfoProvider.InfoModel.IsUndaubActive && cell.IsDaubed && initiator == CellPressInitiator.None)
            {
                await MonosyneTimer.WaitSafeAsync(_fakeDaubInfoProvider.InfoModel.UndaubTimeoutMs, cell.View.FramePulse, token);
                // The state is checked again after the timeout because the cell may have been
                // undaubed or become valid meanwhile; ProcessDaubClick with None on a daubed cell
                // clears the daub.
                if (!token.IsCancellationRequested && cell.IsDaubed && !cell.IsValidDaubed)
                {
                    ProcessDaubClick(cell, initiator);
                }
            }
        }

        public bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator) => true;
    }
}
