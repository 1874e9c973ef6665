/*
 * Hands the pending rewards tied to one city to the rewards handler. ExecuteAsync filters the
 * rewards manager's list by the city id in each reward's options and passes whatever is left, as
 * one batch, to the handler along with the calling controller.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.Slots
{
  public class HandlePendingSlotsRewardsCommand : IHandlePendingSlotsRewardsCommand
  {
    private readonly IRewardsHandler _rewardsHandler;
    private readonly IRewardsManager _rewardsManager;

    public HandlePendingSlotsRewardsCommand(IRewardsHandler rewardsHandler, IRewardsManager rewardsManager)
    {
      _rewardsHandler = rewardsHandler;
      _rewardsManager = rewardsManager;
    }

    public Task ExecuteAsync(ControllerBase controller, int cityId)
    {
      // A reward whose Options is null yields null here, which never equals an int, so such
      // rewards are left out. ToArray takes the matches once into a snapshot.
      var pendingRewards = _rewardsManager.List()
        .Where(r => r.Options?.CityId == cityId)
        .ToArray();

      // With no matching rewards the handler is not called at all, and an already completed task
      // is returned.
      if (pendingRewards.Length == 0)
      {
        return Task.CompletedTask;
      }
      
      return _rewardsHandler.HandleAsync(controller, pendingRewards);
    }
  }
}
