/*
 * Round-summary state for the trivia modifier that shows a reward container, plays its intro, and
 * then flies the styled rewards into it. The Trivia sound player is fetched once at construction.
 * On entering, the container view is loaded, placed into the frame view and animated. Reward
 * animations are then built from Parameters.StyledRewards and run as a Sequence on FramePulse
 * before the state exits. A cancelled view load ends the state through DoFinish, while later
 * cancellations use DoExit.
 */
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomModules.Trivia.Common;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary
{
  internal class TriviaRewardContainerState : RoundSummaryState<IRoundSummaryFrameStateView>
  {
    internal class Parameters : RoundSummaryStateParameters
    {
      /// <summary>
      /// Kept apart from the rewards passed to the base; only these are animated by this state.
      /// </summary>
      public readonly IReadOnlyCollection<RewardModel> StyledRewards;

      public Parameters(
        IReadOnlyCollection<RewardModel> styledRewards,
        IReadOnlyCollection<RewardModel> rewards)
        : base(rewards)
      {
        StyledRewards = styledRewards;
      }
    }

    private readonly Parameters _parameters;
    private readonly ITriviaViewsFactory _triviaViewsFactory;
    private readonly IRoundSummaryRewardsAnimationsFactory _rewardsAnimationsFactory;
    private readonly IBingoSoundPlayer _soundPlayer;

    public TriviaRewardContainerState(
      Parameters parameters,
      IUiFactory uiFactory,
      IRoundSummaryCollectItemsHandler[] itemsHandlers,
      ITriviaViewsFactory triviaViewsFactory,
      IRoundSummaryRewardsAnimationsFactory rewardsAnimationsFactory,
      IFeatureModsSoundPlayerProvider modSoundPlayerProvider)
      : base(parameters, uiFactory, itemsHandlers)
    {
      _parameters = parameters;
      _triviaViewsFactory = triviaViewsFactory;
      _rewardsAnimationsFactory = rewardsAnimationsFactory;
      _soundPlayer = modSoundPlayerProvider.Provide(BingoModifiers.Trivia);
    }

    public override int Order => 7;

    protected override async Task OnEnteringAsync()
    {
      await base.OnEnteringAsync();

      var flyRewardsContainerViewResult = await _triviaViewsFactory.CreateRewardContainerSummaryViewAsync(CancellationToken);

      // Cancellation here means no view exists yet, so the state finishes without touching
      // StateView.
      if (flyRewardsContainerViewResult.IsCancelled)
      {
        DoFinish();
        return;
      }

      var flyRewardsContainerView = flyRewardsContainerViewResult.Result;

      // The same view is passed both as the fly-reward container and as the displayed view.
      StateView.SetFlyRewardContainer(flyRewardsContainerView);

      StateView.SetView(flyRewardsContainerView);

      StateView.Static();

      _soundPlayer.PlaySound("sound_summary", false, false, false);

      await flyRewardsContainerView.PlayAsync();

      // Checked after the intro animation, because the token may have been cancelled while it
      // played.
      if (CancellationToken.IsCancellationRequested)
      {
        DoExit();
        return;
      }

      // StyledRewards is copied into a list for the factory; the animations target this state's
      // View and RoundSummaryContext.
      var rewardsAnimationsResult = await _rewardsAnimationsFactory.CreateAccuredFlyRewardsAnimationsAsync(
        _parameters.StyledRewards.ToList(), View, RoundSummaryContext, CancellationToken, true);

      if (CancellationToken.IsCancellationRequested)
      {
        DoExit();
        return;
      }

      _soundPlayer.PlaySound("sound_reward", false, false, false);

      // The reward animations run one after another inside a single Sequence, and the state exits
      // only after it completes on FramePulse.
      var sequenceAction = new Sequence(rewardsAnimationsResult);

      await sequenceAction.StartActionAsync(FramePulse);

      DoExit();
    }
  }
}
