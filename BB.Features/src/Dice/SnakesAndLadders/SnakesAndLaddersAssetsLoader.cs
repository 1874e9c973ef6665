/*
 * Supplies the Snakes and Ladders variant of the shared dice asset loader. The constructor only
 * forwards its dependencies to the base class, and the single override tells the base which remote
 * bundles to download, built from theme names read from the data facade.
 */
using BB.Assets;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Data;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Commands;
using RemoteResources;

namespace BB.Features.Dice.SnakesAndLadders
{
    internal class SnakesAndLaddersAssetsLoader : DiceAssetsLoader
    {
        public SnakesAndLaddersAssetsLoader(
            ProgressReporter<string> progressReporter,
            IRemoteResourceManager remoteResourceManager,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IDiceMinigameDataFacade dataFacade)
            : base(dataFacade, progressReporter, remoteResourceManager,
                downloadRemoteResourceCommand)
        {
        }

        /// <summary>
        /// Returns six keys. The first uses the board's own theme name and the rest use the
        /// minigame theme name. The last path is turned into a content node key by
        /// ResourceMetadataUtils instead of being used as a raw path. Both theme names are read on
        /// every call, so the facade's board data must already be present.
        /// </summary>
        protected override string[] GetBundlesToDownload() =>
            new[]
            {
                $"dynamic/features/dice/boards/{DataFacade.Board.ThemeName}",
                $"dynamic/features/dice/themes/{DataFacade.ThemeName}/minigame",
                $"dynamic/features/dice/themes/{DataFacade.ThemeName}/board_rewards",
                $"dynamic/features/dice/themes/{DataFacade.ThemeName}/rewards",
                $"dynamic/features/dice/themes/{DataFacade.ThemeName}/popups",
                ResourceMetadataUtils.GetContentNodeKey(
                    $"dynamic/features/dice/themes/{DataFacade.ThemeName}/rules_page/scene.object")
            };
    }
}
