/*
 * Builds Blast image URLs from a base path fixed at construction, a per-resource relative path, a
 * file name chosen by resource type, and a hash query. The base path is the configured assets URL
 * followed by the raw assets path, with "{resolution}" replaced by the screen's resolution height.
 * Resource types that take an id use a format template, and the other types use a fixed file name.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Models;
using DynamicConfig;
using Telrania.BB.Ioc.Attributes;

namespace BB.Features.Blast.Common.Factories {
	[Service(ServiceType.Singleton)]
	internal class BlastResourcesUrlResolver : IBlastResourcesUrlResolver {
		private readonly string _assetsPath;

		private static readonly Dictionary<BlastResourceType, string> ResourceFilePaths = new Dictionary<BlastResourceType, string> {
			[BlastResourceType.MinigameLogo] = "minigame/logo.png",
			[BlastResourceType.MinigameExtraPick] = "minigame/extra_pick.png",
			[BlastResourceType.MinigameExtraPicks] = "minigame/extra_picks.png",
			[BlastResourceType.MinigameBackground] = "minigame/background.png",
			[BlastResourceType.MinigameCentralPanelBackground] = "minigame/ui_central_panel.png",
			[BlastResourceType.MinigameRightPanelBackground] = "minigame/ui_right_panel.png",
			[BlastResourceType.MinigameExtraPickPanelBackground] = "minigame/ui_extra_picks_panel.png",
			[BlastResourceType.MinigameProgressNonEligible] = "minigame/progress_not_eligible.png",
		};

		/// <summary>
		/// The id takes the place of {0}. Resolving a type that is missing from whichever table is
		/// chosen throws KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<BlastResourceType, string> ResourceFilePathsWithId = new Dictionary<BlastResourceType, string> {
			[BlastResourceType.MinigameCell] = "minigame/item_tile_{0}.png",
			[BlastResourceType.MinigameRevealedCell] = "minigame/item_tile_{0}_picked.png"
		};

		public BlastResourcesUrlResolver(ScreenSettings screenSettings, IDynamicConfig dynamicConfig) {
			var assetsUrl = dynamicConfig.Get<string>("stage_data:fs_assets_url");
			var rawAssetsPath = dynamicConfig.Get<string>("stage_data:raw_assets_path")
				.Replace("{resolution}", screenSettings.ResolutionHeight.ToString());

			_assetsPath = assetsUrl + rawAssetsPath;
		}

		public string Resolve(BlastResourceType resourceType, ResourceInfoModel resourceInfo, string id = null) {
			return Resolve(resourceType, resourceInfo.RelativePath, resourceInfo.Hash, id);
		}

		public string Resolve(BlastResourceType resourceType, string relativePath, string hash, string id = null) {
			// A non-empty id selects the templated table. So cell types must be given an id, and
			// plain types must be resolved without one.
			var endPath = !string.IsNullOrEmpty(id)
				? string.Format(ResourceFilePathsWithId[resourceType], id)
				: ResourceFilePaths[resourceType];

			// For example, relativePath "blast/a", hash "h1" and MinigameLogo give the base path
			// followed by "/blast/a/minigame/logo.png?hv=h1".
			return _assetsPath + "/" + relativePath + "/" + endPath + "?hv=" + hash;
		}
	}
}
