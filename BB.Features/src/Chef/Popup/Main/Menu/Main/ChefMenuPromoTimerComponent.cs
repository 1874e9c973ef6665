/*
 * Controls the promo timer's visibility states and its type states, "promo" or "benefit". It
 * writes the same formatted remaining time into every text node that has the timer id.
 */
using System;
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
  internal class ChefMenuPromoTimerComponent : IChefMenuPromoTimerComponent
  {
    private readonly IControlComponentHolder _timerStates;
    private readonly IControlComponentHolder _timerTypeStates;
    private readonly List<AbstractTextRendererNode> _timerTexts;

    public ChefMenuPromoTimerComponent(ContainerNode rootNode)
    {
      _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("hot_deal_timer");
      _timerTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("hot_deal_timer_type");
      _timerTexts = rootNode.FindAllById<AbstractTextRendererNode>("tf_hot_deal_timer");
    }

    public void ShowHotDeal()
    {
      // The type is switched before the timer is shown, so it appears in the right style.
      _timerTypeStates.ToState("promo");
      Show();
    }

    public void ShowExtraDishReward()
    {
      _timerTypeStates.ToState("benefit");
      Show();
    }

    public void SetTime(TimeSpan time)
    {
      // A zero or negative time writes nothing and leaves the last text in place. One example is
      // the zero the presenter passes when its countdown stops.
      if (time > TimeSpan.Zero)
      {
        string timerText = TimeFormatter.ToMajorAndMinorDescriptionString(time);
        _timerTexts.ForEach(t => t.SetText(timerText));
      }
    }

    public void Hide()
    {
      _timerStates.ToState("hide");
    }

    public void Empty()
    {
      _timerStates.ToState("empty");
    }

    private void Show()
    {
      _timerStates.ToState("show");
    }
  }
}
