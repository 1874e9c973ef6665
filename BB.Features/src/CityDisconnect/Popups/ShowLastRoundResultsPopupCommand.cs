/*
 * Totals the rewards of a finished round and shows them in a last-round results popup.
 * ExecuteAsync first folds the reward list into one LastRoundResultsParameters. It passes that to
 * the popup factory and, unless creation is cancelled, builds a rewards animation from the same
 * parameters. It starts the animation and awaits the shared show-popup command. The popup is
 * disposed once showing finishes or throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.CityDisconnect.Popups.View;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Core;

namespace BB.Features.CityDisconnect.Popups
{
  public class ShowLastRoundResultsPopupCommand : IShowLastRoundResultsPopupCommand
  {
    private readonly IRoundResultPopupFactory _roundResultPopupFactory;
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly ILastRoundResultsPopupAnimationFactory _lastRoundResultsPopupAnimationFactory;

    public ShowLastRoundResultsPopupCommand(
      IRoundResultPopupFactory roundResultPopupFactory,
      IShowPopupCommand showPopupCommand,
      ILastRoundResultsPopupAnimationFactory lastRoundResultsPopupAnimationFactory)
    {
      _roundResultPopupFactory = roundResultPopupFactory;
      _showPopupCommand = showPopupCommand;
      _lastRoundResultsPopupAnimationFactory = lastRoundResultsPopupAnimationFactory;
    }

    public async Task ExecuteAsync(
      IReadOnlyCollection<RewardModel> rewards, 
      int cityId, 
      IViewContext viewContext, 
      bool forfeitInRound,
      CancellationToken token)
    {
      // Each sum counts only rewards of its own type; for example, coins of 50 and 20 plus 10
      // credits give CoinsSum 70 and CreditsSum 10. Powerups and collections drop entries whose
      // Amount is zero or below, while the other sums keep them, so a negative amount lowers those
      // totals. Collections and free collections go into one array as whole models. The disconnect
      // header is asked for only when the player did not forfeit.
      var parameters = new LastRoundResultsParameters
      {
        CityId = cityId,
        CoinsSum = rewards.Where(r => r.Type == RewardType.Coins).Sum(r => r.Amount),
        CreditsSum = rewards.Where(r => r.Type == RewardType.Credits).Sum(r => r.Amount),
        PowerupsSum = rewards.Where(r => r.Type == RewardType.Powerups && r.Amount > 0).Sum(r => r.Amount),
        RoomPointsSum = rewards.Where(r => r.Type == RewardType.RoomPoints).Sum(r => r.Amount),
        XpSum = rewards.Where(r => r.Type == RewardType.Xp).Sum(r => r.Amount),
        Collections = rewards.Where(r => (r.Type == RewardType.Collection || r.Type == RewardType.FreeCollection) && r.Amount > 0).ToArray(),
        NeedDisconnectHeader = !forfeitInRound
      };

      var popupResult = await _roundResultPopupFactory.CreateLastRoundResultsPopupAsync(parameters, viewContext, token);
      // A cancelled creation yields no popup to animate, show or dispose.
      if (popupResult.IsCancelled)
      {
        return;
      }

      using (var popup = popupResult.Result)
      {
        // The animation is started before ShowPopupAsync and driven by the frame pulse of the
        // popup content.
        var rewardsAnimation = _lastRoundResultsPopupAnimationFactory.CreateRewardsAnimation(popup, parameters);
        rewardsAnimation.StartAction(popup.Content.GetFramePulse());
        await _showPopupCommand.ShowPopupAsync(popup, viewContext, token);
      }
    }
  }
}
