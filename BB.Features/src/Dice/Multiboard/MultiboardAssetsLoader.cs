/*
 * Supplies the remote bundle keys that the shared dice assets loader downloads for the multiboard
 * minigame. The keys are built from the board's theme name and the minigame's theme name, both
 * held by the data facade.
 */
using BB.Assets;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Data;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Commands;
using RemoteResources;

namespace BB.Features.Dice.Multiboard
{
  internal class MultiboardAssetsLoader : DiceAssetsLoader
  {

    public MultiboardAssetsLoader(ProgressReporter<string> progressReporter, IRemoteResourceManager remoteResourceManager, IDownloadRemoteResourceCommand downloadRemoteResourceCommand, IDiceMinigameDataFacade dataFacade) : base(dataFacade, progressReporter, remoteResourceManager, downloadRemoteResourceCommand)
    {
    }

    protected override string[] GetBundlesToDownload()
    {
      // Five entries are plain bundle folder paths. The rules page entry goes through
      // ResourceMetadataUtils.GetContentNodeKey, so it names one scene object's content node
      // rather than a folder. Theme names are read on each call, so the list follows the facade's
      // current board.
      return new []
      {
        $"dynamic/features/dice/boards/{DataFacade.Board.ThemeName}",
        $"dynamic/features/dice/themes/{DataFacade.ThemeName}/minigame",
        $"dynamic/features/dice/themes/{DataFacade.ThemeName}/board_rewards",
        $"dynamic/features/dice/themes/{DataFacade.ThemeName}/rewards",
        $"dynamic/features/dice/themes/{DataFacade.ThemeName}/popups",
        ResourceMetadataUtils.GetContentNodeKey($"dynamic/features/dice/themes/{DataFacade.ThemeName}/rules_page/scene.object"),        
      };
    }
  }
}
