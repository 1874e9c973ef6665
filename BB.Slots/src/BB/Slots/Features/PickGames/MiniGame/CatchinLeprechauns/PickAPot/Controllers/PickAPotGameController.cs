/*
 * Controls the pick-a-pot mini game: it builds the game view and, for each round, a
 * PickAPotRoundController. GameIndex always reports the black-pots id 1. View creation instead
 * compares the parameters' own GameIndex to that id, so only games launched with another index get
 * the player's personal progressive level applied. The personal progressive data provider is the
 * one collaborator kept here rather than passed to the base.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Feed;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views;
using BB.Slots.Features.PickGames.MiniGame.Common.Controllers;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Controllers
{
  internal class PickAPotGameController : MiniPickGameController<IPickAPotGameView>
  {
    protected override int GameIndex
    {
      get { return BlackPotsMinigameId; }
    }

    public PickAPotGameController(
      PickGameParams parameters, ISlotUserSession userSession, ISlotViewsFactory slotViewsFactory,
      ISpinWinsCollector spinWinsCollector, IMachineSoundModel machineSoundModel, IFeedpostSharingCommand feedpostSharing,
      IPersonalProgressiveDataProvider dataRepository, ICreateControllerCommand createControllerCommand)
      : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing,
             createControllerCommand)
    {
      _dataRepository = dataRepository;
    }

    protected override IPickAPotGameView CreateView()
    {
      var level = _dataRepository.PersonalProgressLevel;
      var view = CreateIndexedView();
      // Example: Params.GameIndex 2 adds the progressive level to the view, while index 1 skips
      // it.
      if (Params.GameIndex != BlackPotsMinigameId)
      {
        // WithProgressiveLevel returns a view that replaces the local, so the later calls act on
        // the returned instance.
        view = view.WithProgressiveLevel(level);
      }
      // The model from the parameters is applied last, after any progressive level.
      view.WithModel(Params.Model);

      return view;
    }

    protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(
      IPickGameRoundView view)
      => CreateRoundControllerInternalAsync<PickAPotRoundController>(view);

    /// <summary>
    /// Id of the black-pots game, and also the value GameIndex reports.
    /// </summary>
    private const int BlackPotsMinigameId = 1;

    private readonly IPersonalProgressiveDataProvider _dataRepository;
  }
}
