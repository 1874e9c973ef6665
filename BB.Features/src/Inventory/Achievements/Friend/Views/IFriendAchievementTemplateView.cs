using BB.Assets;
using BB.Features.Inventory.Achievements.Friend.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Inventory.Achievements.Friend.Views
{
    /// <summary>
    /// A cell of the friend's achievements table, bound to one achievement.
    /// </summary>
    public interface IFriendAchievementTemplateView : IContentView, IDataView<FriendAchievementViewModel>, IScrollItem
    {
    }
}
