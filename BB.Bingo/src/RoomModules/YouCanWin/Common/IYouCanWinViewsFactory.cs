/*
 * YouCanWin view factory. It asynchronously creates the board view, and a celebration view for a
 * player and bingo line count; each call is cancellable and wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.YouCanWin.Board.Views;
using BB.Bingo.RoomModules.YouCanWin.Common.Models;
using BB.Features.User.Avatar.Views;
using Core;
using Monosyne;

namespace BB.Bingo.RoomModules.YouCanWin.Common;

internal interface IYouCanWinViewsFactory
{
    Task<OperationResult<IYouCanWinBoardView>> CreateYouCanWinBoardViewAsync(CancellationToken token);

    Task<OperationResult<IBingoCelebrationView>> CreateBingoCelebrationViewAsync(
        YouCanWinPlayerModel playerModel, 
        int bingoLines, 
        CancellationToken token);

    /// <summary>
    /// Unlike the two asynchronous creators, this one builds the avatar view synchronously, returns
    /// it directly and takes no cancellation token.
    /// </summary>
    IUserAvatarView CreateAvatarView(YouCanWinPlayerModel youCanWinPlayer, Size size);
}
