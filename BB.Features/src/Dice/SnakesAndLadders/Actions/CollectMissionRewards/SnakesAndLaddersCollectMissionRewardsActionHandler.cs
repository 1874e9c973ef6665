/*
 * Snakes and ladders version of the shared mission-rewards handler, filling its two hooks. Before
 * the popup it plays the celebration sound and the board's complete animation, and after the popup
 * it hides the dashboard.
 */
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions.CollectMissionRewards;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.SnakesAndLadders.Sounds;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Rewards;
using System;
using System.Threading.Tasks;

namespace BB.Features.Dice.SnakesAndLadders.Actions.CollectMissionRewards
{
  internal class SnakesAndLaddersCollectMissionRewardsActionHandler : CollectMissionRewardsActionHandler
  {
    public SnakesAndLaddersCollectMissionRewardsActionHandler(
      Func<DiceShowingBehaviorFactory> showingBehaviourFactory, DiceEventAggregator eventAggregator,
      IDiceMinigameDataFacade facade, IDicePathResolver dicePathResolver, IShowPopupCommand showPopupCommand,
      IRewardsHandler rewardsHandler, IFeedpostSharingCommand feedpostSharingCommand, IMusicCoordinator musicCoordinator,
      AuthenticatedSession authenticatedSession) : base(showingBehaviourFactory, eventAggregator, facade,
      dicePathResolver, showPopupCommand, rewardsHandler, feedpostSharingCommand, musicCoordinator, authenticatedSession)
    {
    }

    protected override Task BeforePopupShowAsync(IMinigameView view)
    {
      ((ISnakesAndLaddersSoundPlayer)view.SoundPlayer).PlayCompleteMissionCelebrationSound();
      // The sound call is not awaited, so the returned task is the board animation alone. The cast
      // throws InvalidCastException if the view's sound player is not an
      // ISnakesAndLaddersSoundPlayer.
      return view.Board.PlayCompleteAnimationAsync();
    }

    protected override Task AfterPopupShowAsync(IMinigameView view)
    {
      // The view is cast to the snakes and ladders view to reach its dashboard, which the base
      // view type does not expose here.
      return ((ISnakesAndLaddersMinigameView)view).Dashboard.HideAsync();
    }
  }
}
