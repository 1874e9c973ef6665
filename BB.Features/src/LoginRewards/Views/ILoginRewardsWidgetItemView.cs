/*
 * Login rewards widget item with awaitable move-in, move-out and fly steps, and a fly duration
 * given as an int.
 */
namespace BB.Features.LoginRewards.Views
{
    using BB.Assets;
    using System.Threading.Tasks;

    public interface ILoginRewardsWidgetItemView : IContentView
    {
        Task MoveInAsync();
        Task MoveOutAsync();
        Task FlyAsync();
        int GetFlyDuration();
    }
}
