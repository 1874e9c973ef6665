/*
 * A content view whose only member is an awaitable PlayAsync.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.LevelUp.Views
{
    public interface ILevelUpPopupWidgetStarsView : IContentView
    {
        Task PlayAsync();
    }
}
