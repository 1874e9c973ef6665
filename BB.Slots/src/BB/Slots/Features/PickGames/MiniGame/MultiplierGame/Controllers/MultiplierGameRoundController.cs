/*
 * Runs one round of the multiplier pick game, adding progressive-level visuals and a pick
 * instruction to the base round flow. The constructor casts the round view, reads the player's
 * personal progressive level once, and builds an instruction presenter driven by the view's frame
 * pulse. That level then flows into every item view, the intro setup and the outro popup.
 * ShowInstruction is called after the intro, after the restore popup, and before waiting for a
 * pick in a non-restored round that already has picks. The presenter is hidden once the pick wait
 * returns.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Networking;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.AgentBacon.Views;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;
using BB.Utils;
using Core;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Controllers
{
  internal class MultiplierGameRoundController : PickGameRoundController
  {
    public MultiplierGameRoundController(
      PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder,
      IPersonalProgressiveDataProvider progressiveDataProvider, IShowPopupCommand showPopupCommand,
      ISlotErrorHandler slotErrorHandler, IPickGameApi api)
      : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
    {
      View = (MultiplierGameRoundView)RoundView;
      ProgressiveLevel = progressiveDataProvider.PersonalProgressLevel;
      InstructionPresenter = new PickGameInstructionPresenter(View.Container.FramePulse, View.Instruction);
    }

    protected override IPickItemView CreateItemView(IPickButtonView button, PickItemModel model) =>
      (IPickItemView)new MultiplierPickItemView(button, ProgressiveLevel).WithModel(model);

    protected override async Task ShowIntroAsync()
    {
      View.SetProgressiveLevel(ProgressiveLevel);
      // Widgets are updated before the base intro runs, so prize amounts are already set when it
      // plays.
      await RoundView.UpdateWidgetsAsync(CurrentState);
      await base.ShowIntroAsync();
      InstructionPresenter.ShowInstruction(false);
    }

    protected override async Task<OperationResult<IPickButtonView>> WaitForPickAsync(IPickGameRoundView round)
    {
      // Example: a fresh round with no picks yet skips this call and relies on the one made after
      // the intro; a restored state skips it too.
      if (!CurrentState.IsRestore && !CurrentState.CurrentRoundPicks.IsNullOrEmpty())
      {
        InstructionPresenter.ShowInstruction(true);
      }

      var result = await base.WaitForPickAsync(round);
      // Runs after the base wait returns, whatever result it carries.
      InstructionPresenter.HideInstruction();
      return result;
    }

    protected override async Task ShowRestorePopupAsync()
    {
      // The restore popup appears only when the game's initial state already holds picks for the
      // current round; otherwise nothing is shown.
      if (!Params.GameModel.InitialState.CurrentRoundPicks.IsNullOrEmpty())
      {
        await base.ShowRestorePopupAsync();
        InstructionPresenter.ShowInstruction(false);
      }
    }

    protected override Task FinishRoundAsync()
    {
      // The outro popup is filled in before the base finish, using the level read at construction.
      View.SetupOutroPopup(ProgressiveLevel, CurrentState);
      return base.FinishRoundAsync();
    }

    [NotNull]
    protected readonly MultiplierGameRoundView View;
    protected readonly int ProgressiveLevel;

    [NotNull]
    protected readonly PickGameInstructionPresenter InstructionPresenter;
  }
}
