/*
 * Event asking for a bingo reload in a game mode. The constructor is private, so only the two
 * shared instances exist: Regular and FtueBcs.
 */
using BB.Controllers;
using BB.Features.City.Models;

namespace BB.Bingo.City.Common.Events
{
    public class BingoReloadEvent : IEvent
    {
        public static readonly BingoReloadEvent Regular = new BingoReloadEvent(BingoGameMode.Regular);
        public static readonly BingoReloadEvent FtueBcs = new BingoReloadEvent(BingoGameMode.FtueBcs);

        public readonly BingoGameMode GameMode;

        private BingoReloadEvent(BingoGameMode gameMode) => GameMode = gameMode;
    }
}
