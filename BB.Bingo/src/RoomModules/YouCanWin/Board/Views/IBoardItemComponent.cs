/*
 * Single board item. It is set up with a winner's avatar, name, badge, place and mode. It shows
 * that winner either awaited with cancellation or at once, can clear it, and shows an optional,
 * nullable reward amount with or without animation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.User.Avatar.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.YouCanWin.Board.Views;

internal interface IBoardItemComponent
{
    Size AvatarSize { get; }
    
    void SetupWinner(IUserAvatarView avatar, string name, string badge, int place, int mode);
    
    Task ShowWinnerAsync(CancellationToken token);
    
    void ShowWinner();
    
    void ClearWinner();
    
    void SetReward(int? amount, bool animated);

    void SetMaxMode(int mode);

    void SetBadgeView(IBadgeView badgeView);
}
