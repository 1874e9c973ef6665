/*
 * Drives the extra-rewards panel of the progress widget and exposes wrapped extra and tier reward
 * components. The panel acts as its own countdown view: a CountdownBehavior on the frame pulse
 * calls OnUpdated to write the remaining time into the info text node. When the countdown ends,
 * OnEnded switches the panel's state holder to "expiring".
 */
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFireProgressWidgetExtraRewardsPanelComponent : ICatchAndFireProgressWidgetExtraRewardsPanelComponent, ICountdownView
  {
    private readonly IControlComponentHolder _timerStates;
    private readonly AbstractTextRendererNode _infoTextNode;
    private readonly CountdownBehavior _countdownBehavior;

    public CatchAndFireProgressWidgetExtraRewardsPanelComponent(
      AbstractNode rootNode,
      IFramePulse framePulse)
    {
      this._timerStates = rootNode.FindById<IControlComponentHolder>("extra_rewards_panel");
      this._infoTextNode = rootNode.FindById<AbstractTextRendererNode>("info_tf");
      this._countdownBehavior = new CountdownBehavior(framePulse, (ICountdownView) this, 1000f, 1000f);
      this.ExtraRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("extra_rewards");
      this.TierRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("tier_rewards");
    }

    public IRewardsComponent ExtraRewardsComponent { get; }

    public IRewardsComponent TierRewardsComponent { get; }

    public void InitializeExtraRewardsTimer(DateTime expiration)
    {
      // When Start returns false, the panel goes directly to the non-animated "expired" state. The
      // animated "expiring" state is used only when a running countdown reaches OnEnded.
      if (this._countdownBehavior.Start(expiration))
        return;
      this.SetExtraRewardTimerExpired(false);
    }

    public void OnStarted()
    {
    }

    /// <summary>
    /// Called repeatedly by the countdown; the text is reformatted each time with the default
    /// TimeFormatter settings.
    /// </summary>
    public void OnUpdated(TimeSpan timeSpan) => this._infoTextNode.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan, TimeFormatter.Settings.Default));

    public void OnEnded() => this.SetExtraRewardTimerExpired(true);

    private void SetExtraRewardTimerExpired(bool isAnimated) => this._timerStates.ToState(isAnimated ? "expiring" : "expired");
  }
}
