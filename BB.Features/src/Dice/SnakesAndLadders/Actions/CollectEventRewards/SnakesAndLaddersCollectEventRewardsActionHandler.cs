/*
 * Handles the collect-event-rewards step. It hides the dice and plays the mission-complete sound
 * and board animation. Then, under one fade overlay and a child view context, it runs a Flow whose
 * steps are added in this order: show the event complete popup with the reward skins, and hand the
 * processed reward ids to the rewards handler. Next come the recomplete popup with a sharing
 * toggle, the feed post share if chosen, hiding the dashboard and firing RewardsCollected. The
 * change-board handler waits on that event.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Sounds;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Dice.SnakesAndLadders.Views.Popups;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Monosyne;
using System;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.SnakesAndLadders.Actions.CollectEventRewards
{
  internal class SnakesAndLaddersCollectEventRewardsActionHandler : ISnakesAndLaddersCollectEventRewardsActionHandler
  {
    private readonly DiceEventAggregator _eventAggregator;
    private readonly Func<DiceShowingBehaviorFactory> _showingBehaviourFactory;
    private readonly ISnakesAndLaddersMinigameContext _context;
    private readonly IFeedpostSharingCommand _feedpostSharingCommand;
    private readonly IDicePathResolver _dicePathResolver;
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly IRewardsHandler _rewardsHandler;
    private readonly IMusicCoordinator _musicCoordinator;
    private readonly IOverlayFactory _overlayFactory;
    private readonly AuthenticatedSession _authenticatedSession;

    public SnakesAndLaddersCollectEventRewardsActionHandler(
      DiceEventAggregator eventAggregator,
      Func<DiceShowingBehaviorFactory> showingBehaviourFactory, ISnakesAndLaddersMinigameContext context,
      IFeedpostSharingCommand feedpostSharingCommand, IDicePathResolver dicePathResolver,
      IShowPopupCommand showPopupCommand, IRewardsHandler rewardsHandler, IMusicCoordinator musicCoordinator, IOverlayFactory overlayFactory, AuthenticatedSession authenticatedSession)
    {
      _eventAggregator = eventAggregator;
      _showingBehaviourFactory = showingBehaviourFactory;
      _context = context;
      _feedpostSharingCommand = feedpostSharingCommand;
      _dicePathResolver = dicePathResolver;
      _showPopupCommand = showPopupCommand;
      _rewardsHandler = rewardsHandler;
      _musicCoordinator = musicCoordinator;
      _overlayFactory = overlayFactory;
      _authenticatedSession = authenticatedSession;
    }

    public async Task HandleAsync(CollectEventRewardsStepActionModel actionModel,
      ISnakesAndLaddersMinigameView minigameView, ControllerBase controller, IViewContext viewContext,
      CancellationToken token)
    {
      await _eventAggregator.HideDiceRequested.Fire();
      if (token.IsCancellationRequested)
      {
        return;
      }

      ((ISnakesAndLaddersSoundPlayer)minigameView.SoundPlayer).PlayCompleteMissionCelebrationSound();
      await minigameView.Board.PlayCompleteAnimationAsync();

      if (token.IsCancellationRequested)
      {
        return;
      }

      // sharingChecked starts false and is set only by the recomplete popup's sharing callback.
      // The sharing step's condition is a lambda, so it reads the flag when evaluated rather than
      // when the flow is built.
      bool sharingChecked = false;

      // Sharing needs session support and a non-empty feed post. The value feeds both the popup's
      // sharing setup and the sharing step's condition.
      bool isSharingEnabled = _authenticatedSession.SupportsSharing && !actionModel.Feedpost.IsEmpty;
      // Two separate behaviors come from the factory: one carries the reward skins for the
      // complete popup, the other the sharing toggle for the recomplete popup.
      var eventShowingBehavior = _showingBehaviourFactory()
        .WithRewards(actionModel.RewardSkins, token)
        .Create();
      var recompleteShowingBehavior = _showingBehaviourFactory()
        .WithSharing(v => sharingChecked = v, isSharingEnabled)
        .Create();

      // Both popups pass NoOverlay because this single fade overlay spans the whole flow. The
      // child context is disposed before the overlay.
      using (_overlayFactory.Show(viewContext, OverlaySettings.DefaultFadeOverlay))
      using (var childContext = viewContext.CreateChild())
      {
        // The rewards handler receives only the ids taken from ProcessedRewards.
        var rewardIds = actionModel.ProcessedRewards.SelectArray(r => r.Id);
        await new Core.Utils.Flow(token, "Show event complete popup")
          .WithTask(() => _showPopupCommand
            .CreateAndShowPopupAsync<ISnakesAndLaddersEventCompletePopupView, Unit>(
              _dicePathResolver.ResolveEventCompletePopupViewPath(_context.ThemeName),
              childContext, token, showingBehavior: eventShowingBehavior, overlaySettings: OverlaySettings.NoOverlay))
          .WithTask(() => HandleRewardsAsync(rewardIds, controller, childContext))
          .WithTask(() => _showPopupCommand
            .CreateAndShowPopupAsync<ISnakesAndLaddersEventRecompletePopupView, Unit>(
              _dicePathResolver.ResolveEventRecompletePopupViewPath(_context.ThemeName),
              childContext, token, showingBehavior: recompleteShowingBehavior, overlaySettings: OverlaySettings.NoOverlay))
          .WithTask(() => _feedpostSharingCommand.ExecuteAsync(controller, actionModel.Feedpost),
            () => isSharingEnabled && sharingChecked)
          .WithTask(() => minigameView.Dashboard.HideAsync())
          .WithVoid(() => _eventAggregator.RewardsCollected.Fire())
          .Run();
      }

    }

    /// <summary>
    /// Music coordination is registered as uncontrolled playback for as long as reward handling
    /// runs, and released when its task ends.
    /// </summary>
    private async Task HandleRewardsAsync(long[] rewardIds, ControllerBase controller, IViewContext viewContext)
    {
      using (_musicCoordinator.RegisterUncontrolledPlayback())
      {
        await _rewardsHandler.HandleAsync(controller, rewardIds, RewardsHandlerSettings.SaveUpRewardsHandlerSettings,
          viewContext);
      }
    }
  }
}
