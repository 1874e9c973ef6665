/*
 * Extends a pick item so that its multiplier is shown whenever it is picked or dimmed, before the
 * base behaviour runs. The value comes from the item model's Multiplier reward together with the
 * progressive level fixed at construction. Each node with id tf_cont either switches to a
 * dedicated state for that level and amount, or falls back to a generic state with the amount
 * written as text.
 */
using System.Collections.Generic;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Common;
using Monosyne.Scene.Components;
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using Core;
using JetBrains.Annotations;
using BB.MonosyneExt;

namespace BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views
{
  /// <summary>
  /// Pick item that shows its multiplier on both picked and dimmed items, so unpicked values are
  /// revealed too.
  /// </summary>
  internal class MultiplierPickItemView : PickItemView
  {
    public override Task PickAsync()
    {
      // The value is set before the base call starts its task.
      SetMultiplierValue();
      return base.PickAsync();
    }

    public override Task DimAsync()
    {
      SetMultiplierValue();
      return base.DimAsync();
    }

    public MultiplierPickItemView(IPickButtonView button, int level) : base(button)
    {
      _progressiveLevel = level;
      MultiplierNodes = button.Button.FindAllById<IControlComponentHolder>(MultiplierNodeId);
    }

    /// <summary>
    /// Does nothing when there is no model or no Multiplier reward.
    /// </summary>
    protected virtual void SetMultiplierValue()
    {
      PickRewardModel reward;
      if (Model != null && Model.Rewards.TryGetValue(PickGameRewardType.Multiplier, out reward))
      {
        var stateName = MultiplierGameEventNames.GetMultiplierState(_progressiveLevel, reward.DisplayAmount);
        foreach (var node in MultiplierNodes)
        {
          if (node.HasState(stateName))
          {
            node.ToState(stateName);
          }
          else
          {
            node.ToState("item_multiplier");
            // The fallback writes the comma-separated amount, so 1500 shows as "1,500", and it
            // runs again for each node that lacks the dedicated state.
            ControlNodesUtils.ChangeTexts(WinAmountTexts, reward.DisplayAmount.ToCommaSeparatedString());
          }
        }
      }
    }

    private const string MultiplierNodeId = "tf_cont";
    private readonly int _progressiveLevel;

    [NotNull]
    protected readonly IReadOnlyList<IControlComponentHolder> MultiplierNodes;
  }
}
