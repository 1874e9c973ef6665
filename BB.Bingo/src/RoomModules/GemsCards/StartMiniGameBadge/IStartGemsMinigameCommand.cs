/*
 * Starts the Gems mini-game from a controller; the success handler is optional and defaults to
 * null.
 */
using BB.Controllers;
using System;

namespace BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge
{
    public interface IStartGemsMinigameCommand
    {
        void Execute(ControllerBase controller, Action successHandler = null);
    }
}
