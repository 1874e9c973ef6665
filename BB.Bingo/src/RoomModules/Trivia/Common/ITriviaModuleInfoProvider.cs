/*
 * Extends the module and skin info providers with the trivia model, the minigame model, and
 * whether the minigame is active.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Trivia.Common.Models;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal interface ITriviaModuleInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        TriviaModel Model { get; }

        TriviaMiniGameModel MiniGameModel { get; }

        bool IsMiniGameActive { get; }
    }
}
