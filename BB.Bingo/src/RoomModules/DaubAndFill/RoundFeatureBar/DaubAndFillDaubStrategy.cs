/*
 * Daub strategy used while daub-and-fill is active. It decides whether a pressed cell may be
 * daubed and then toggles or forces its daub state. When undaub is on, it reverts an invalid daub
 * from a normal press after a delay. IsStrategyApplicable must run before CanDaub, because it
 * stores the power-up type that CanDaub reads. A valid daub first collects the cell's active mods
 * with animation, then applies XP.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.FakeDaub.Common;
using BB.Bingo.RoomModules.DaubAndFill.Common;
using BB.Features.PowerUps.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar
{
    internal class DaubAndFillDaubStrategy : IDaubStrategy
    {
        readonly IFakeDaubInfoProvider      _fakeDaubInfoProvider;
        readonly IDaubAndFillInfoProvider _daubAndFillInfoProvider;

        /// <summary>
        /// Overwritten by every IsStrategyApplicable call and shared across cells, so CanDaub sees
        /// the power-up from the most recent check.
        /// </summary>
        PowerUpType _appliedPowerUpType;

        public DaubAndFillDaubStrategy(IFakeDaubInfoProvider fakeDaubInfoProvider, IDaubAndFillInfoProvider daubAndFillInfoProvider)
        {
            _fakeDaubInfoProvider      = fakeDaubInfoProvider;
            _daubAndFillInfoProvider = daubAndFillInfoProvider;
        }

        public DaubStrategyPriority Priority => DaubStrategyPriority.DaubAndFill;

        public bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType)
        {
            _appliedPowerUpType = powerupType;
            return _daubAndFillInfoProvider.IsActive;
        }

        public bool CanDaub(ICardCell cell, CellPressInitiator initiator)
        {
            // Daubing is refused only when undaub is on and the applied power-up is WildDaub. Even
            // then, a WildDaub or DaubAndFill press on an undaubed cell passes. For example, with
            // undaub on, WildDaub applied and a Normal press, the result is false.
            return
                !_fakeDaubInfoProvider.InfoModel.IsUndaubActive ||
                _appliedPowerUpType != PowerUpType.WildDaub     ||
                (initiator == CellPressInitiator.WildDaubPowerUp || initiator == CellPressInitiator.DaubAndFill) && !cell.IsDaubed;
        }

        public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator)
        {
            // Normal presses toggle the cell, while the listed initiators always set it to daubed,
            // so they never clear an existing daub.
            cell.SetDaubState(!cell.IsDaubed || initiator.In(CellPressInitiator.AutoDaubFeature, CellPressInitiator.FreeSpace, CellPressInitiator.DaubAndFill, CellPressInitiator.Grace), true);
        }

        public async Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            if (_fakeDaubInfoProvider.InfoModel.IsUndaubActive && cell.IsDaubed && initiator == CellPressInitiator.Normal)
            {
                // The cell is rechecked after the wait because the token or the cell's daub state
                // may have changed meanwhile.
                await MonosyneTimer.WaitSafeAsync(_fakeDaubInfoProvider.InfoModel.UndaubTimeoutMs, cell.View.FramePulse, token);

                if (!token.IsCancellationRequested && cell.IsDaubed && !cell.IsValidDaubed)
                {
                    // The initiator here is Normal and the cell is daubed, so this call toggles
                    // the daub off.
                    ProcessDaubClick(cell, initiator);
                }
            }
        }

        public bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator) => initiator != CellPressInitiator.DaubAndFill;

        public bool DaubIsValid(ICardCell cell, CellPressInitiator initiator) => cell.IsValidDaubed && cell.IsDaubed;

        public async Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            // XP is applied only if collection completed without cancellation.
            await cell.CollectActiveModsAnimatedAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            cell.ApplyXp();
        }
    }
}
