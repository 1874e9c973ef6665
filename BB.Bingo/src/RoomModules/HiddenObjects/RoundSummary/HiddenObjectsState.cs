/*
 * Round-summary state that shows the hidden-objects summary inside the summary frame. It obtains
 * the mod view for BingoModifiers.HiddenObjectsNormal, sets it into the frame, and runs a flow.
 * The flow shows the frame, initializes the view with the previous balance, won symbols and items,
 * shows the items, animates the balance rise on the frame pulse, and shows level availability.
 * Every path through OnEnteringAsync, including cancellation after each await, ends in DoExit.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HiddenObjects.RoundSummary.Views;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HiddenObjects.RoundSummary;

internal class HiddenObjectsState : RoundSummaryState<IRoundSummaryFrameStateView>
{
    private readonly HiddenObjectsStateParameters _parameters;
    private readonly IModsSummaryViewFactory _modsSummaryViewFactory;

    private IHiddenObjectsSummaryView? _modView;

    public HiddenObjectsState(HiddenObjectsStateParameters parameters, IUiFactory uiFactory,
        IRoundSummaryCollectItemsHandler[] itemsHandlers, IModsSummaryViewFactory modsSummaryViewFactory)
        : base(parameters, uiFactory, itemsHandlers)
    {
        _parameters = parameters;
        _modsSummaryViewFactory = modsSummaryViewFactory;
    }

    public override int Order => 38;

    protected override async Task OnEnteringAsync()
    {
        await base.OnEnteringAsync();
        // Cancelled during base entering: exit before any view is requested.
        if (CancellationToken.IsCancellationRequested)
        {
            DoExit();
            return;
        }

        var viewResult =
            await _modsSummaryViewFactory.GetSummaryViewAsync<IHiddenObjectsSummaryView>(
                BingoModifiers.HiddenObjectsNormal,
                CancellationToken);
        // The factory was cancelled, so there is no view to release.
        if (viewResult.IsCancelled)
        {
            DoExit();
            return;
        }

        _modView = viewResult.Result;
        // A view arrived but the state was cancelled meanwhile. It is not yet in the frame and its
        // registration is ExternallyOwned, so it is disposed here before exiting.
        if (CancellationToken.IsCancellationRequested)
        {
            _modView.Dispose();
            DoExit();
            return;
        }

        StateView.SetView(_modView);

        // Derived from the round model: with CurrentSymbolsBalance 150 and TotalWonSymbols 30,
        // previousSymbolBalance is 120, and the increase action animates the balance from 120 to
        // 150.
        int previousSymbolBalance = _parameters.RoundModel.CurrentSymbolsBalance -
                                    _parameters.RoundModel.TotalWonSymbols;

        // Steps run in order under CancellationToken. The increase-balance action is advanced by
        // FramePulse, and the level availability step runs only after it.
        await new Flow(CancellationToken, $"{nameof(HiddenObjectsState)} Flow")
            .WithTask(StateView.ShowAsync)
            .WithVoid(() => _modView.Init(previousSymbolBalance, _parameters.RoundModel.TotalWonSymbols,
                _parameters.ItemModels))
            .WithTask(() => _modView.ShowAsync(_parameters.ItemModels.Length))
            .WithAction(() =>
                _modView.GetIncreaseBalanceAction(previousSymbolBalance, _parameters.RoundModel.CurrentSymbolsBalance),
                FramePulse, CancellationToken)
            .WithTask(() => _modView.ShowLevelAvailabilityAsync(_parameters.RoundModel.IsLevelAvailable))
            .Run();


        DoExit();
    }
}

/// <summary>
/// Extends the base summary parameters, which carry the rewards, with the round model and item
/// models that HiddenObjectsState reads.
/// </summary>
internal class HiddenObjectsStateParameters : RoundSummaryStateParameters
{
    public readonly Common.Models.HiddenObjectsItemModel[] ItemModels;
    public readonly Common.Models.HiddenObjectsRoundModel RoundModel;

    public HiddenObjectsStateParameters(IReadOnlyCollection<Features.Models.Rewards.RewardModel> rewards,
        Common.Models.HiddenObjectsItemModel[] itemModels, Common.Models.HiddenObjectsRoundModel roundModel)
        : base(rewards)
    {
        ItemModels = itemModels;
        RoundModel = roundModel;
    }
}
