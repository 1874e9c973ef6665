/*
 * Builds asset paths for the daub-and-fill module from its skin name. View, effect and sound paths
 * sit under a main bundle, and the config file sits under a separate config bundle. While the
 * module is active, it also lists both bundles as optional downloads. It answers sound-scene
 * lookups only for the DaubAndFill modifier.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;

namespace BB.Bingo.RoomModules.DaubAndFill.Common
{
	internal class DaubAndFillPathResolver : IDaubAndFillPathResolver, IOptionalAssetsBundleIdsProvider, IModSoundPathResolver
	{
		private const string CONFIG_SUBDIR = "config";

		private readonly IDaubAndFillInfoProvider _daubAndFillInfoProvider;

		private string _mainBundleId;
		private string _configBundleId;

		/// <summary>
		/// Bundle ids are built on first use and then cached, so the skin name must be known before
		/// any path is resolved, and a later skin change is not picked up. Example: skin x gives
		/// dynamic/features/bingo_modules/feature_mods/x.
		/// </summary>
		private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_daubAndFillInfoProvider.SkinName}");
		/// <summary>
		/// For skin x, this yields dynamic/features/bingo_modules/feature_mods/x_external/config,
		/// so ResolveConfigPath returns that path followed by /config.json.
		/// </summary>
		private string ConfigBundleId => _configBundleId ?? (_configBundleId = $"dynamic/features/bingo_modules/feature_mods/{_daubAndFillInfoProvider.SkinName}_external/{CONFIG_SUBDIR}");

		public DaubAndFillPathResolver(IDaubAndFillInfoProvider daubAndFillInfoProvider)
		{
			_daubAndFillInfoProvider = daubAndFillInfoProvider;
		}

		public string ResolveCardBarViewPath() => $"{MainBundleId}/item_idle.object";

		public string ResolveRoundSideBarViewPath() => $"{MainBundleId}/feature_bar#@.object";

		public string ResolveRoundFlyItemViewPath() => $"{MainBundleId}/item_fly.object";

		public string ResolveConfigPath() => $"{ConfigBundleId}/config.json";

		public string ResolveProgressActionViewPath() => $"{MainBundleId}/fly_particles.object";

		public string ResolveDaubActionViewPath() => $"{MainBundleId}/fly_particles_2.object";

		public string ResolveBingoAnimationViewPath() => $"{MainBundleId}/win_animation.object";

		public string ResolveFastProgressActionViewPath() => $"{MainBundleId}/fly_particles_fast.object";

		public string ResolveFastDaubActionViewPath() => $"{MainBundleId}/fly_particles_2_fast.object";

		public IEnumerable<string> GetOptionalBundleIds()
		{
			// An inactive module yields an empty sequence, and the cached bundle ids are not
			// built.
			if (_daubAndFillInfoProvider.IsActive)
			{
				yield return MainBundleId;
				yield return ConfigBundleId;
			}
		}

		/// <summary>
		/// Returns a single sounds path in the main bundle for this modifier; any other modifier
		/// gets false with null paths.
		/// </summary>
		public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
		{
			if (mod == BingoModifiers.DaubAndFill)
			{
				paths = new[] { MainBundleId + "/sounds.object" };

				return true;
			}

			paths = null;

			return false;
		}
	}
}
