/*
 * Extends the multiplier round view with a start button and a streak variant of the outro popup.
 * The constructor finds the start button by id and forwards its clicks through IntroButtonClicked.
 * That event starts with an empty handler, so raising it needs no null check. Dispose unhooks the
 * click handler before the base cleanup runs. SetInitialWin writes a formatted amount into a text
 * node nested in another, and does nothing when either node is missing.
 */
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.MonosyneExt;

namespace BB.Slots.Features.PickGames.MiniGame.AgentBacon.Views
{
  internal class AgentBaconScatterRoundView : MultiplierGameRoundView
  {
    public event Action IntroButtonClicked = () => { };

    public AgentBaconScatterRoundView(ControlNode container, IEventSender rootEventSender,
                                      IPickGameNodesProvider nodesProvider,
                                      IPickGameWidgetsProvider widgetsProvider)
      : base(container, rootEventSender, nodesProvider, widgetsProvider)
    {
      // The button is looked up once and kept so that the same instance can be unsubscribed in
      // Dispose.
      _startButton = Container.BfSearch<ButtonNode>(StartButtonId);
      _startButton.Clicked += OnIntroButtonClick;
    }

    public override void Dispose()
    {
      _startButton.Clicked -= OnIntroButtonClick;
      base.Dispose();
    }

    public override void SetupOutroPopup(int level, GameStateModel state)
    {
      base.SetupOutroPopup(level, state);
      PickRewardModel reward;
      // The base call has already handled a plain multiplier reward. When the last pick also holds
      // a streak reward, the popup moves to the streak state and the total is recomputed from the
      // streak amount, overwriting any total the base wrote. Example: DisplayAmount 3 with
      // StartCoins 1000 shows 3,000.
      if (state.LastPick.Rewards.TryGetValue(PickGameRewardType.MultiplierStreak, out reward))
      {
        _winMultiplierNode.ToState("streak");
        _totalWinNode.ChangeText((reward.DisplayAmount * state.MiniGameState.StartCoins).ToCommaSeparatedString());
      }
    }

    public void SetInitialWin(int amount)
    {
      var container = Container.FindById<AbstractTextRendererNode>("jackpot_prize_cont");
      if (container == null)
      {
        return;
      }

      var node = container.FindById<AbstractTextRendererNode>("tf_win_cont");
      if (node == null)
      {
        return;
      }

      node.ChangeText(amount.ToCommaSeparatedString());
    }

    private void OnIntroButtonClick() => IntroButtonClicked();

    private const string StartButtonId = "btn_start";
    private readonly ButtonNode _startButton;
  }
}
