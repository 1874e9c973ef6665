/*
 * YouCanWin board view holding an array of board item components and a frame pulse, with a call
 * that clears winners.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.YouCanWin.Board.Views;

internal interface IYouCanWinBoardView : IContentView, IDisposableOwner
{
    IBoardItemComponent[] Items { get; }
    
    IFramePulse FramePulse { get; }
    
    void ClearWinners();
}
