/*
 * Final-phase progress bar in the tier content, with an extra-rewards countdown. It acts as the
 * ICountdownView of a CountdownBehavior built on the given frame pulse, which reports each update
 * as timer text and the end as an animated expiry. If the extra rewards were won, expiry shows a
 * zero time instead of the expired state.
 */
using System;
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFirePreRoundTierContentFinalProgressBarComponent :
    ICatchAndFirePreRoundTierContentFinalProgressBarComponent, ICountdownView
  {
    private readonly IFramePulse _framePulse;
    private readonly ProgressBarNode _progressBar;
    private readonly AbstractTextRendererNode _extraRewardsTimerNode;
    private readonly IControlComponentHolder _extraRewardsTimerStates;

    private CountdownBehavior _countdownBehavior;
    /// <summary>
    /// Set by InitializeExtraRewardsTimer and read on expiry to choose between zero text and the
    /// expired state.
    /// </summary>
    private bool _isExtraRewardsWon;

    public CatchAndFirePreRoundTierContentFinalProgressBarComponent(AbstractNode node, IFramePulse framePulse)
    {
      _framePulse = framePulse;
      _progressBar = node.FindById<ProgressBarNode>("path_progress_final");
      _extraRewardsTimerNode = node.FindById<AbstractTextRendererNode>("info_tf");
      _extraRewardsTimerStates = node.FindById<IControlComponentHolder>("info_widget");
      RewardsComponent = node.FindAndWrapWithRewardsComponent("rewards_states");
    }

    public IRewardsComponent RewardsComponent { get; }

    public void OnStarted()
    {
    }

    public void OnUpdated(TimeSpan timeSpan)
    {
      SetExtraRewardsTimerText(timeSpan);
    }

    public void OnEnded()
    {
      SetExtraRewardTimerExpired(isAnimated: true);
    }

    public void InitializeProgressBar(int minValue, float currentValue, int maxValue)
    {
      _progressBar.Numeric.SetValues(minValue, currentValue, maxValue);
    }

    public void InitializeExtraRewardsTimer(DateTime expiration, bool isWon)
    {
      _isExtraRewardsWon = isWon;
      _countdownBehavior = new CountdownBehavior(_framePulse, this);
      // When Start returns false, the timer is shown as expired at once, without the expiring
      // animation.
      if (!_countdownBehavior.Start(expiration))
      {
        SetExtraRewardTimerExpired(isAnimated: false);
      }
    }

    public void Dispose()
    {
      // DisposeIfNotNull covers a component whose timer was never initialized.
      _countdownBehavior.DisposeIfNotNull();
    }

    private void SetExtraRewardTimerExpired(bool isAnimated)
    {
      if (_isExtraRewardsWon)
      {
        SetExtraRewardsTimerText(TimeSpan.FromSeconds(0));
        return;
      }
      // expiring is used when the countdown ends while running; expired is used when it had
      // already ended at initialization.
      _extraRewardsTimerStates.ToState(isAnimated ? "expiring" : "expired");
    }

    private void SetExtraRewardsTimerText(TimeSpan timeSpan)
    {
      _extraRewardsTimerNode.SetText(timeSpan.ToMajorAndMinorDescriptionString());
    }
  }
}
