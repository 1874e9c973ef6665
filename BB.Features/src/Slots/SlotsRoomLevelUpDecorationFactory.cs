/*
 * Supplies the slots-room decoration for the level-up popup. CreateAsync checks the active scene:
 * only in the Rotelle scene does it create a SlotsRoomLevelUpDecorationController. In any other
 * scene it completes at once with an empty result, so the popup gets this decoration only in that
 * scene.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.LevelUp.Infrastructure;
using BB.Features.LevelUp.Models;
using BB.Features.LevelUp.Views;
using BB.Features.Utils;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Slots
{
  internal class SlotsRoomLevelUpDecorationFactory : ILevelUpPopupDecorationFactory
  {
    private readonly ISceneHolder _sceneHolder;
    private readonly ICreateControllerCommand _createControllerCommand;

    public SlotsRoomLevelUpDecorationFactory(ISceneHolder sceneHolder, ICreateControllerCommand createControllerCommand)
    {
      _sceneHolder = sceneHolder;
      _createControllerCommand = createControllerCommand;
    }

    public Task<OperationResult<ControllerBase>> CreateAsync(LevelUpPopupModel model, LevelUpPopupConfig config, ContainerNode canvas, CancellationToken token)
    {
      // Outside Rotelle no controller is created, and a default-constructed OperationResult is
      // returned as an already finished task.
      if (_sceneHolder.Scene != SceneType.Rotelle)
      {
        return Task.FromResult(new OperationResult<ControllerBase>());
      }
      
      // Only the cancellation token is passed to the creation command. AsCovariantSafeAsync turns
      // the typed result into the OperationResult<ControllerBase> that the interface demands.
      return _createControllerCommand.CreateControllerAsync<SlotsRoomLevelUpDecorationController>(cancellationToken: token)
        .AsCovariantSafeAsync<ControllerBase, SlotsRoomLevelUpDecorationController>(token);
    }
  }
}
