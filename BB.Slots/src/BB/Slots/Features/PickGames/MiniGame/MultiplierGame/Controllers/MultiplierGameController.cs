/*
 * Runs the multiplier pick mini game by filling in the hooks of MiniPickGameController: the feed
 * event for brags, the view, and the round controller. The view is the base class's indexed view
 * with the params model attached, cast to IMultiplierGameView, so a view of another type throws
 * InvalidCastException. Round creation goes to the base helper, typed with
 * MultiplierGameRoundController.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.Common.Controllers;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;
using Core;

namespace BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Controllers
{
  /// <summary>
  /// Multiplier mini game controller; wins are shared to the feed as scatter pick-game events.
  /// </summary>
  internal class MultiplierGameController : MiniPickGameController<IMultiplierGameView>
  {
    protected override FeedpostEventType BragEventType => FeedpostEventType.PickGameScatter;

    /// <summary>
    /// Adds no state of its own; every dependency goes to the base constructor in the same order.
    /// </summary>
    public MultiplierGameController(
      PickGameParams parameters, ISlotUserSession userSession, ISlotViewsFactory slotViewsFactory,
      ISpinWinsCollector spinWinsCollector, IMachineSoundModel machineSoundModel, IFeedpostSharingCommand feedpostSharing,
      ICreateControllerCommand createControllerCommand)
      : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing,
             createControllerCommand) { }

    /// <summary>
    /// Unlike pick-a-pot, no progressive level is applied here; the round controller and views
    /// handle the level themselves.
    /// </summary>
    protected override IMultiplierGameView CreateView() => (IMultiplierGameView)CreateIndexedView().WithModel(Params.Model);

    /// <summary>
    /// Returns the helper's OperationResult unchanged, so a failed round creation is reported
    /// through it rather than handled here.
    /// </summary>
    protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(
      IPickGameRoundView view)
      => CreateRoundControllerInternalAsync<MultiplierGameRoundController>(view);
  }
}
