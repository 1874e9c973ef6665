/*
 * Round-summary state that plays the pick-pack summary animation. On entering, it fetches the
 * pick-pack mod view and places it in the frame view. It then runs a flow that shows the frame,
 * fills the view with point totals and items, plays the items, optionally shows the highest
 * available pack, and hides the view. DoExit is called on every path, including cancellation.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.PickPack.RoundSummary.Views;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.PickPack.RoundSummary
{
  internal class PickPackState : RoundSummaryState<IRoundSummaryFrameStateView>
  {
    private readonly PickPackStateParameters _parameters;
    private readonly IModsSummaryViewFactory _modsSummaryViewFactory;

    public PickPackState(PickPackStateParameters parameters, IUiFactory uiFactory,
      IModsSummaryViewFactory modsSummaryViewFactory, IRoundSummaryCollectItemsHandler[] itemsHandlers) 
      : base(parameters, uiFactory, itemsHandlers)
    {
      _parameters = parameters;
      _modsSummaryViewFactory = modsSummaryViewFactory;
    }

    public override int Order => 41;

    protected override async Task OnEnteringAsync()
    {
      await base.OnEnteringAsync();

      if (CancellationToken.IsCancellationRequested)
      {
        DoExit();
        return;
      }

      var result = await _modsSummaryViewFactory.GetSummaryViewAsync<IPickPackSummaryAnimView>(
        BingoModifiers.PickPackNormal, CancellationToken);

      // Both the factory result and the state's own token are checked, since either can report
      // cancellation while the view is being loaded.
      if (result.IsCancelled || CancellationToken.IsCancellationRequested)
      {
        DoExit();
        return;
      }

      var modView = result.Result;
      StateView.SetView(modView);

      // The pack step is added with the condition MaxAvailablePackId != 0, so a zero id leaves out
      // the available-pack animation, while the other steps are unconditional.
      await new Flow(CancellationToken, "PickPackStateFlow")
        .WithTask(StateView.ShowAsync)
        .WithVoid(() => modView.Init(_parameters.CollectedPoints, _parameters.TotalPoints, 
          _parameters.OldPoints, _parameters.ItemsModels))
        .WithTask(() => modView.ShowAsync(_parameters.ItemsModels.Length))
        .WithTask(() => modView.ShowAvailablePackAsync(_parameters.MaxAvailablePackId),
          _parameters.MaxAvailablePackId != 0)
        .WithTask(modView.HideAsync)
        .Run();

      DoExit();
    }
  }
}
