/*
 * Awaitable command that shows an achievement popup for rewards under a controller; viewContext
 * defaults to null.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Inventory.Popups.Achievements
{
    public interface IShowAchievementEarnedPopupCommand
    {
        Task ExecuteAsync(ControllerBase controller, RewardModel[] rewards, IViewContext viewContext = null);
    }
}
