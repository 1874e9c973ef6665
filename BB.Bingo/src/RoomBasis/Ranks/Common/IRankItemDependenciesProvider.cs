/*
 * Fills a leaderboard rank item view for a given user asynchronously, with optional cancellation,
 * and creates default avatar views at a requested size.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Features.User.Avatar.Views;
using Monosyne;

namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal interface IRankItemDependenciesProvider
    {
        Task FillRankItemViewDependenciesAsync(IRankItemView view, RankUser rankUser, CancellationToken token = default);
        IUserAvatarView CreateDefaultUserAvatarView(Size size);
    }
}
