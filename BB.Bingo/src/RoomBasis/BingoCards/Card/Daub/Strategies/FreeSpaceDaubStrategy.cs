/*
 * Handles presses whose initiator is the free space. It claims only those presses, always allows
 * and accepts the daub, plays no daub sound, and does nothing on the click itself. A valid daub
 * only collects the cell's active mods with animation, without the XP step that the normal
 * strategy adds.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies
{
    internal class FreeSpaceDaubStrategy : IDaubStrategy
    {
        public DaubStrategyPriority Priority => DaubStrategyPriority.FreeSpace;

        /// <summary>
        /// The cell and the power-up type are ignored; only the initiator decides.
        /// </summary>
        public bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType)
        {
            return initiator == CellPressInitiator.FreeSpace;
        }

        public bool CanDaub(ICardCell cell, CellPressInitiator initiator)
        {
            return true;
        }

        public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator)
        {
            // no need to do anything
        }

        public Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator)
        {
            return false;
        }

        public bool DaubIsValid(ICardCell cell, CellPressInitiator initiator)
        {
            return true;
        }

        /// <summary>
        /// Returns the collection task directly, since nothing has to run after it.
        /// </summary>
        public Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            return cell.CollectActiveModsAnimatedAsync(token);
        }
    }
}
