using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    /// <summary>
    /// Инкапсулирует стандартный способ показа попапов наград.
    /// Если нужно более гибкое поведение, то следует представлять
    /// новое поведение в виде команды.
    /// Данный инструмент можно использовать без собственного контроллера
    /// </summary>
    public interface IRewardsHandler
    {
        /// <summary>
        /// Loads the rewards by their ids and shows them with the standard popup flow.
        /// </summary>
        Task HandleAsync(ControllerBase controller, long[] rewardIds, RewardsHandlerSettings settings = null, IViewContext viewContext = null);
        /// <summary>
        /// Every overload is asynchronous and should be awaited, so that the popups finish before
        /// the controller continues.
        /// </summary>
        Task HandleAsync(ControllerBase controller, RewardModel[] rewards, RewardsHandlerSettings settings = null, IViewContext viewContext = null);
        /// <summary>
        /// Shows every reward stored for the given event.
        /// </summary>
        Task HandleAsync(ControllerBase controller, RewardEvent rewardEvent, RewardsHandlerSettings settings = null, IViewContext viewContext = null);
        /// <summary>
        /// A null settings or view context selects the default behaviour.
        /// </summary>
        Task HandleAsync(ControllerBase controller, RewardType rewardType, RewardsHandlerSettings settings = null, IViewContext viewContext = null);
    }
}
