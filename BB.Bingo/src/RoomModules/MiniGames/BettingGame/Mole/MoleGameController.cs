/*
 * Controller for the betting mini game bound to IMoleGameView. It adds no members of its own, so
 * all of its behaviour comes from BettingGameControllerBase, typed here to this view interface.
 */
#region

using ApiCommunication.API.Infra.Conveyor;

using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.MiniGames.BettingGame.Common;
using BB.Bingo.RoomModules.MiniGames.Common;
using BB.Bingo.RoomModules.MiniGames.Common.Communication;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Features.ErrorHandling;
using BB.Features.ProcessAchievements;
using BB.Features.Resources;
using BB.Features.Rewards;

#endregion

namespace BB.Bingo.RoomModules.MiniGames.BettingGame.Mole
{
  internal class MoleGameController : BettingGameControllerBase<IMoleGameView>
  {
    /// <summary>
    /// Takes exactly the base's dependencies in the same order and forwards them unchanged, so any
    /// change to the base constructor signature must be mirrored here.
    /// </summary>
    public MoleGameController( MiniGameModel model, IBingoSession session, IMiniGameApi api, IUiFactory uiFactory, ICreateResourceCommand createCommand, IRewardsManager rewardsManager, BingoEventAggregator aggregator, IMiniGamePathProvider miniGamePathProvider, ICitiesToCheckInventoryFacade citiesToCheckInventoryFacade, System.Func<INetworkExecutionStrategyBuilder> strategyFactory ) : base( model, session, api, uiFactory, createCommand, rewardsManager, aggregator, miniGamePathProvider, citiesToCheckInventoryFacade, strategyFactory )
    {
    }
  }
}
