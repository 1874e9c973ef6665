/*
 * One entry in a rank list or top place, filled from a rank user and reset with a rank reward
 * model plus a showBffProgress flag. Setters attach the rank number, flag node, avatar views,
 * achievement badge and description style. Visibility changes at once through Show and SetVisible,
 * or as an awaitable through ShowAsync and HideAsync.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.AchievementBadge.Views;
using BB.Features.City.Models;
using BB.Features.User.Avatar.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views
{
    public interface IRankItemView : IContentView, IDisposableOwner
    {
        Size FrameSize { get; }

        AbstractButtonNode ShowExpandedListBtn { get; }

        void SetRank(int rank);

        void SetMaxBffMode(int mode);

        void SetFlag(AbstractNode flag);

        void SetAvatarView(IUserAvatarView view);

        void SetAchievementBadgeView(IAchievementBadgeView view);

        void SetDefaultAvatarView(IUserAvatarView view);

        void SetDescriptionType(RankDescriptionType type);

        void Fill(RankUser user);

        void Reset(RankRewardsModel rankReward, bool showBffProgress);

        void Show();

        Task ShowAsync();

        Task HideAsync();

        void SetVisible(bool visible);
    }
}
