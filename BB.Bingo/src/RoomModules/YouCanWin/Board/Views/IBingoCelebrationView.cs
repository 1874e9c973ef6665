/*
 * Bingo celebration popup: an auto-closing, showable view with a Unit result. It shows a winner's
 * avatar, name, credits and mode, plus the max mode and the number of bingos left.
 */
using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.YouCanWin.Board.Views;

internal interface IBingoCelebrationView : IContentViewWithResult<Unit>, IShowablePopup, IAutoCloseView
{
    Size AvatarSize { get; }
    
    void SetWinner(IContentView avatar, string name, int credits, int mode, bool isCurrentUser, bool showPatternAnimation);
    
    void SetMaxMode(int mode);
    
    void SetBingosLeft(int bingosLeft);
}
