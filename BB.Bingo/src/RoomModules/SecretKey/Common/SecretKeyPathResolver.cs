/*
 * Resolves the secret-key mod's asset locations from the info provider's mod name. For sounds, it
 * gives an ordered pair of scene paths, the mod bundle first and the package default second. It
 * also reports the mod bundle as an optional asset bundle id.
 */
using System.Collections;
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using Packages;

namespace BB.Bingo.RoomModules.SecretKey.Common
{
	internal class SecretKeyPathResolver : ISecretKeyPathResolver, IModSoundPathResolver, IOptionalAssetsBundleIdsProvider
	{
		public SecretKeyPathResolver(ISecretKeyInfoProvider secretKeyInfoProvider)
		{
			this._secretKeyInfoProvider = secretKeyInfoProvider;
		}

		private string MainBundleId
		{
			get
			{
				// The bundle id is built on first read and cached. The mod name must therefore be
				// collected before first use, and later changes to it are not seen.
				return this._mainBundleId ?? (this._mainBundleId = string.Format("dynamic/features/bingo_modules/secret_key/{0}", this._secretKeyInfoProvider.InfoModel.ModName));
			}
		}

		public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] path)
		{
			// Answers only for the SecretKey modifier while the module is active. In every other
			// case path is null and the result is false.
			bool flag = this._secretKeyInfoProvider.IsActive && mod == BingoModifiers.SecretKey;
			bool result;
			if (flag)
			{
				path = new string[]
				{
					this.MainBundleId + "/sounds.object",
					PackageList.GetSecretKeyObjectFullPath("sounds.object")
				};
				result = true;
			}
			else
			{
				path = null;
				result = false;
			}
			return result;
		}

		public IEnumerable<string> GetOptionalBundleIds()
		{
			yield return this.MainBundleId;
			yield break;
		}

		private readonly ISecretKeyInfoProvider _secretKeyInfoProvider;

		private string _mainBundleId;
	}
}
