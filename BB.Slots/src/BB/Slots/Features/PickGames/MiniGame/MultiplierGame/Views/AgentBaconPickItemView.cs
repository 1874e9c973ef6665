/*
 * Item view that first runs the base multiplier setup. Then, when the item's model holds a
 * multiplier streak reward, it switches every multiplier node to the "streak" state. A null model
 * keeps the base display.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Utils;
using Monosyne.Scene.Components;

namespace BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views
{
  internal class AgentBaconPickItemView : MultiplierPickItemView
  {
    public AgentBaconPickItemView(IPickButtonView button, int level) : base(button, level) { }

    protected override void SetMultiplierValue()
    {
      base.SetMultiplierValue();

      if (Model != null && Model.Rewards.ContainsKey(PickGameRewardType.MultiplierStreak))
      {
        MultiplierNodes.ForEach(node => node.ToState("streak"));
      }
    }
  }
}
