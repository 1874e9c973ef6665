/*
 * Drives the scatter pick game by specializing the shared pick-game controller. Every collaborator
 * goes to the base class unchanged through the constructor. This class only supplies the feed-post
 * event type used for bragging and the round controller type the base creates for each round view.
 */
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
using BB.Slots.Features.PickGames.MiniGame.AgentBacon.Views;
using Core;
using System.Threading.Tasks;

namespace BB.Slots.Features.PickGames.MiniGame.AgentBacon.Controllers
{
  internal class AgentBaconScatterController : PickGameController<IAgentBaconScatterView>
  {
    public AgentBaconScatterController(PickGameParams parameters, ISlotUserSession userSession, ISlotViewsFactory slotViewsFactory, ISpinWinsCollector spinWinsCollector, IMachineSoundModel machineSoundModel, IFeedpostSharingCommand feedpostSharing,
      ICreateControllerCommand createControllerCommand) : 
      base(parameters,userSession,slotViewsFactory,spinWinsCollector,machineSoundModel,feedpostSharing,createControllerCommand)
    {
    }

    protected override FeedpostEventType BragEventType => FeedpostEventType.PickGameScatter;

    /// <summary>
    /// Each round view goes to the base helper with AgentBaconScatterRoundController as the type
    /// argument, and the helper's task is returned as is.
    /// </summary>
    protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(
      IPickGameRoundView view)
      => CreateRoundControllerInternalAsync<AgentBaconScatterRoundController>(view);
  }
}
