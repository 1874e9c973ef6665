/*
 * Handles the "powerupClicked" event by applying whichever powerup is current in the round model,
 * then releasing the powerup and hiding its pointer in the view. Double-winnings and double-XP
 * powerups change the model directly; the double-XP case also passes the new cell XP to the view.
 * Cell-targeting powerups try to set their modifier on each target cell. When a target cell
 * refuses the modifier, the handler searches the same card for another cell, using the round's
 * ball order.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtuePowerupClickedHandler : IFtueRoundEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtuePowerupClickedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            var roundModel = _infoProvider.RoundModel;

            if (e.Name == "powerupClicked")
            {
                // The pattern cases are checked top to bottom, so the first matching type wins.
                // Any other powerup type applies nothing but is still released and reported as
                // Handled.
                switch (roundModel.Powerups.Current)
                {
                    case FtueDoubleWinningsPowerup _:
                        roundModel.ApplyDoubleWinnings();
                        break;
                    case FtueDoubleXpPowerup _:
                        roundModel.ApplyDoubleXp();
                        view.ApplyDoubleXp(roundModel.CellXp);
                        break;
                    case FtuePowerupWithCellsBase powerup:

                        for (var i = 0; i < powerup.Cells.Count; i++)
                        {
                            var cell = powerup.Cells[i];
                            // TryChangeModifier returning false means this cell cannot take the
                            // modifier. A replacement is then picked from the same card, following
                            // the ball numbers in the order given by GetOrderedBalls.
                            if (!cell.TryChangeModifier(powerup.CellModifier))
                            {
                                var orderedBalls = GetOrderedBalls(roundModel.Balls, powerup);
                                foreach (var number in orderedBalls.Select(b => b.Number))
                                {
                                    // The slot is overwritten on every attempt. If no ball number
                                    // yields a cell that accepts the modifier, the slot is left
                                    // holding the last lookup, which may be null. If there are no
                                    // balls, the slot keeps the original cell.
                                    powerup.Cells[i] = cell.Card.Cells.FirstOrDefault(c => c.Number == number);
                                    if (powerup.Cells[i] != null && powerup.Cells[i].TryChangeModifier(powerup.CellModifier))
                                        break;
                                }
                            }
                        }

                        // Null slots and cells on cards whose bingo pattern is already won are
                        // left out of what the view animates.
                        view.ApplyPowerup(powerup.Cells.Where(c => c != null && !c.Card.BingoPattern.IsWon));
                        break;
                }

                view.ReleasePowerup(roundModel.Powerups);
                view.HidePowerupPointer();
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }

        /// <summary>
        /// Instant-win and treasure-square powerups scan balls in their stored order; every other
        /// powerup scans them in reverse.
        /// </summary>
        private static IEnumerable<FtueBall> GetOrderedBalls(FtueBalls balls, FtuePowerupBase powerup)
        {
            return powerup is FtueInstantWinPowerup || powerup is FtueTreasureSquarePowerup ? balls.AllBalls : balls.AllBalls.Reverse();
        }
    }
}
