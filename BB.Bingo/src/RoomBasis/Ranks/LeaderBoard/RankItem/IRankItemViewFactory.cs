/*
 * Creates single rank item views, a given number of top views, a user avatar view of a requested
 * size for a rank user, and a flag container node from a flag string.
 */
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Features.User.Avatar.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem
{
    internal interface IRankItemViewFactory
    {
        IRankItemView CreateRankItemView();

        IRankItemView[] CreateTopViews(int amount);

        IUserAvatarView CreateUserAvatarView(RankUser user, Size size);

        ContainerNode CreateFlag(string flag);
    }
}
