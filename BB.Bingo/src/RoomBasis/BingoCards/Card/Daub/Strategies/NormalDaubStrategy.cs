/*
 * Default daub handling for cell presses. It decides whether a press may daub, toggles the cell's
 * daub state, and undoes a wrong daub after a timeout while undaub is active. On a valid daub it
 * collects mods and then applies XP. IsStrategyApplicable stores the power-up type that CanDaub
 * later reads, so it has to run first for each press.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.FakeDaub.Common;
using BB.Features.PowerUps.Models;
using BB.Utils;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies
{
    internal class NormalDaubStrategy : IDaubStrategy
    {
        private readonly IFakeDaubInfoProvider _fakeDaubInfoProvider;
        /// <summary>
        /// Written by IsStrategyApplicable and read by CanDaub; it holds the power-up of the latest
        /// press.
        /// </summary>
        private PowerUpType _appliedPowerUpType;

        public NormalDaubStrategy(IFakeDaubInfoProvider fakeDaubInfoProvider)
        {
            _fakeDaubInfoProvider = fakeDaubInfoProvider;
        }

        public DaubStrategyPriority Priority => DaubStrategyPriority.Normal;

        public virtual bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType)
        {
            _appliedPowerUpType = powerupType;
            return true;
        }

        public bool CanDaub(ICardCell cell, CellPressInitiator initiator)
        {
            // While undaub is active and the power-up is WildDaub, only the power-up's own press
            // on a cell not yet daubed passes, and the hidden check is skipped.
            if (_fakeDaubInfoProvider.InfoModel.IsUndaubActive && _appliedPowerUpType == PowerUpType.WildDaub)
            {
                return initiator == CellPressInitiator.WildDaubPowerUp && !cell.IsDaubed;
            }

            return !cell.IsHidden;
        }

        public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator)
        {
            // Toggles by default, but auto-daub and grace always daub. For an already daubed cell,
            // a Default press gives false (undaub) and a Grace press gives true.
            var state = !cell.IsDaubed || initiator.In(CellPressInitiator.AutoDaubFeature, CellPressInitiator.Grace);
            cell.SetDaubState(state, true);
        }

        public async Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            if (_fakeDaubInfoProvider.InfoModel.IsUndaubActive && cell.IsDaubed && initiator == CellPressInitiator.Default)
            {
                await MonosyneTimer.WaitSafeAsync(_fakeDaubInfoProvider.InfoModel.UndaubTimeoutMs, cell.View.FramePulse,
                    token);

                // Rechecks after the wait, and the daub is kept if the token was cancelled, the
                // cell was undaubed or the daub became valid meanwhile. Otherwise ProcessDaubClick
                // runs with a Default press on a daubed cell, which sets the state to false.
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
            return cell.IsValidDaubed && cell.IsDaubed;
        }

        public async Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            await cell.CollectActiveModsAnimatedAsync(token);
            cell.ApplyXp();
        }
    }
}
