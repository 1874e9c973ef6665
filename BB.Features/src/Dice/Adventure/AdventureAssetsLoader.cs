/*
 * Supplies the adventure variant's list of remote bundle keys to the shared dice asset loader. The
 * keys are built from the board and theme names and the current mission index, all read from the
 * data facade. The base class takes the same constructor dependencies as this constructor, in a
 * different order.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Data;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Commands;
using RemoteResources;

namespace BB.Features.Dice.Adventure
{
    internal class AdventureAssetsLoader : DiceAssetsLoader
    {
        public AdventureAssetsLoader(
            ProgressReporter<string> progressReporter,
            IRemoteResourceManager remoteResourceManager,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IDiceMinigameDataFacade dataFacade)
            : base(dataFacade, progressReporter, remoteResourceManager, downloadRemoteResourceCommand)
        {
        }

        /// <summary>
        /// Two entries, the per-mission goal path and the rules page scene object, go through
        /// ResourceMetadataUtils.GetContentNodeKey, while the rest stay raw bundle paths. The board
        /// entry uses the board's own ThemeName rather than the facade's ThemeName.
        /// </summary>
        protected override string[] GetBundlesToDownload()
        {
            return new List<string>
            {
                string.Format("dynamic/features/dice/boards/{0}", DataFacade.Board.ThemeName),
                string.Format("dynamic/features/dice/themes/{0}/minigame", DataFacade.ThemeName),
                string.Format("dynamic/features/dice/themes/{0}/board_rewards", DataFacade.ThemeName),
                string.Format("dynamic/features/dice/themes/{0}/rewards", DataFacade.ThemeName),
                string.Format("dynamic/features/dice/themes/{0}/popups", DataFacade.ThemeName),
                ResourceMetadataUtils.GetContentNodeKey(string.Format("dynamic/features/dice/themes/{0}/goal/{1}", DataFacade.ThemeName, DataFacade.CurrentMissionIndex)),
                string.Format("dynamic/features/dice/themes/{0}/dashboard", DataFacade.ThemeName),
                ResourceMetadataUtils.GetContentNodeKey(string.Format("dynamic/features/dice/themes/{0}/rules_page/scene.object", DataFacade.ThemeName))
            }.ToArray();
        }
    }
}
