/*
 * Runs one round of pick-a-pot and decides the outro from the first reward of the last pick. If
 * that reward's type is not in PayingRewardTypes.Collection, the outro is skipped and the result
 * is a PickGameRoundCompleteWithoutOutroResult. Otherwise the reward value goes into the outro and
 * the base result is used. FinishRoundAsync shows the congratulations view before the base finish.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views;
using BB.Utils;
using Core;
using Core.Threading;
using Core.Utils;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Controllers
{
  internal class PickAPotRoundController : PickGameRoundController
  {
    public PickAPotRoundController(
      PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder, IShowPopupCommand showPopupCommand,
      ISlotErrorHandler slotErrorHandler, IPickGameApi api)
      : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
    {
      // The round view is cast once here, so a view of any other type makes the cast throw at
      // construction.
      _view = (IPickAPotRoundView)parameters.RoundView;
    }

    protected override IPickItemView CreateItemView(IPickButtonView button, PickItemModel model) =>
      new PickAPotItemView(button).WithModel(model);

    protected override Task ShowOutroAsync()
    {
      if (NonDisplayableReward())
      {
        return TaskUtils.CompletedTask;
      }

      // First() throws on an empty reward set; this is the same entry NonDisplayableReward
      // checked.
      var reward = CurrentState.LastPick.Rewards.First();
      _view.SetOutroWin(reward.Value);
      return base.ShowOutroAsync();
    }

    protected override PickGameRoundCompletedResult FormResult() => NonDisplayableReward()
      ? new PickGameRoundCompleteWithoutOutroResult(this, PickResult, PreviousIndicatorData, CurrentState,
                                                    IsShareAvailable())
      : base.FormResult();

    protected override Task FinishRoundAsync()
    {
      _view.ShowCongratulations();
      return base.FinishRoundAsync();
    }

    /// <summary>
    /// Only the first reward's key decides; any further rewards are not looked at.
    /// </summary>
    private bool NonDisplayableReward() => CurrentState.LastPick.Rewards.First().Key
                                                   .NotIn(PayingRewardTypes.Collection);

    [NotNull]
    private readonly IPickAPotRoundView _view;
  }
}
