/*
 * Round view for the multiplier pick game. The constructor finds the instruction, progressive and
 * outro popup nodes once, and later methods update them on request. UpdateWidgetsAsync sets every
 * prize widget to the round's starting coins before the base update. SetProgressiveLevel moves
 * nodes into a per-level state when they have one. SetupOutroPopup shows the multiplier won and
 * the total it yields. The widgets provider must implement IPickGamePrizeWidgetsProvider, or the
 * cast in the constructor throws.
 */
using System.Collections.Generic;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Common;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;
using Core.Threading;
using JetBrains.Annotations;
using BB.MonosyneExt;

namespace BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views
{
  internal class MultiplierGameRoundView : PickGameRoundView
  {
    public MultiplierGameRoundView(
      ControlNode container, IEventSender rootEventSender, IPickGameNodesProvider nodesProvider,
      IPickGameWidgetsProvider widgetsProvider)
      : base(container, rootEventSender, nodesProvider, widgetsProvider)
    {
      Instruction = Container.FindById<ControlNode>(InstructionContainerId);
      _progressiveNodes = ControlNodesUtils.GetNodesWithPostfixes(Container, ProgressivePostfix);
      _widgetsProvider = (IPickGamePrizeWidgetsProvider)widgetsProvider;
      _popupContainer = Container.FindById<ContainerNode>(PopupContainerId);
      // Both nodes are searched inside the popup container, so a missing popup makes these calls
      // throw a NullReferenceException.
      _totalWinNode = _popupContainer.FindById<AbstractTextRendererNode>(TotalWinId);
      _winMultiplierNode = _popupContainer.FindById<ControlNode>(MultiplierNodeId);
    }

    public ControlNode Instruction { get; }

    public override Task UpdateWidgetsAsync(GameStateModel state)
    {
      foreach (var prizeWidget in _widgetsProvider.GetPrizeWidgets())
      {
        prizeWidget.SetValue(state.MiniGameState.StartCoins);
      }

      return base.UpdateWidgetsAsync(state);
    }

    public void SetProgressiveLevel(int level)
    {
      // Example: level 3 targets the state progressive_3. Nodes that are not ControlNodes, or that
      // lack that state, are left as they are.
      var levelState = $"progressive_{level}";
      foreach (var progressiveNode in _progressiveNodes)
      {
        foreach (var node in progressiveNode.Value)
        {
          var controlNode = node as ControlNode;
          if (controlNode != null && controlNode.HasState(levelState))
          {
            controlNode.ToState(levelState);
          }
        }
      }
    }

    public virtual void SetupOutroPopup(int level, GameStateModel state)
    {
      PickRewardModel reward;
      if (state.LastPick.Rewards.TryGetValue(PickGameRewardType.Multiplier, out reward))
      {
        // Example: multiplier 5 at level 2 looks for state x5_2 on the multiplier node. If that
        // state is missing, "5" is written as text into every txt_win_amount node in the popup
        // instead.
        var stateName = MultiplierGameEventNames.GetMultiplierState(level, reward.DisplayAmount);
        if (_winMultiplierNode.HasState(stateName))
        {
          _winMultiplierNode.ToStateSafe(stateName);
        }
        else
        {
          var winAmountNodes = _popupContainer.FindAllById<AbstractTextRendererNode>(WinAmountClipId);
          if (winAmountNodes != null)
            ControlNodesUtils.ChangeTexts(winAmountNodes, reward.DisplayAmount.ToCommaSeparatedString());
        }

        // Total win is the multiplier times the start coins, e.g. 5 × 2000 shows 10,000. It is set
        // only when a multiplier reward exists.
        _totalWinNode.ChangeText((reward.DisplayAmount * state.MiniGameState.StartCoins).ToCommaSeparatedString());
      }
    }

    /// <summary>
    /// Protected so subclasses can restyle or overwrite the popup after the base setup.
    /// </summary>
    protected readonly ContainerNode _popupContainer;
    protected readonly AbstractTextRendererNode _totalWinNode;
    protected readonly ControlNode _winMultiplierNode;

    private const string TotalWinId = "tf_total_win";
    private const string PopupContainerId = "popup";
    private const string MultiplierNodeId = "tf_cont";
    private const string ProgressivePostfix = "pgrs";
    private const string InstructionContainerId = "instruction_cont";
    private const string WinAmountClipId = "txt_win_amount";


    /// <summary>
    /// The dictionary from GetNodesWithPostfixes; SetProgressiveLevel walks every list in it.
    /// </summary>
    private readonly IDictionary<string, IList<ContainerNode>> _progressiveNodes;

    [NotNull]
    private readonly IPickGamePrizeWidgetsProvider _widgetsProvider;
  }
}
