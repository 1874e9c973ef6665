/*
 * Moves a character according to a progress model and exposes its current position as a Vector2D.
 */
using BB.Assets;
using BB.Bingo.RoomModules.BingoProgressive.Common.Models;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    internal interface IMilestoneProgressCharacterView : IContentView, IDisposableOwner
    {
        void SetProgress(ProgressModel progress);
        Vector2D CharacterPosition { get; }
    }
}
