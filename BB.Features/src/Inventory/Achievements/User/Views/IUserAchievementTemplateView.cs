using BB.Assets;
using BB.Features.Inventory.Achievements.User.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Inventory.Achievements.User.Views
{
    /// <summary>
    /// A cell of the user's achievements table, bound to one achievement.
    /// </summary>
    public interface IUserAchievementTemplateView : IContentView, IDataView<UserAchievementViewModel>, IScrollItem
    {
    }
}
