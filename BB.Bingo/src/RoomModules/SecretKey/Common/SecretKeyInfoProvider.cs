/*
 * Collects the secret-key module's state from the city module DTO and serves it to the rest of the
 * module. Collect builds the settings model and asset paths when gfx is non-empty, and builds the
 * pickable items when doors are present. The module is active only once settings exist, and the
 * returned CollectResult reports that. Won and lost item sets are derived on each read. A single
 * slot remembers the first picked reward group index until it is claimed.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.SecretKey.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;

namespace BB.Bingo.RoomModules.SecretKey.Common
{
	internal class SecretKeyInfoProvider : IModuleCollector, ISecretKeyInfoProvider, IModuleInfoProvider, ISkinInfoProvider
	{
		/// <summary>
		/// Holds the first saved index only. ClaimPickedItemGroupIndex empties it.
		/// </summary>
		private int? _firstPickedRewardGroupIndex;

		public CollectResult Collect(CityModuleDto modulesDto)
		{
			SecretKeyDto secret_key = modulesDto.secret_key;
			// When secret_key is null or gfx is empty, InfoModel and MiniGamePaths keep whatever
			// they held before.
			bool flag = !string.IsNullOrEmpty((secret_key != null) ? secret_key.gfx : null);
			if (flag)
			{
				this.InfoModel = secret_key.ToModel();
				this.MiniGamePaths = SecretKeyInfoProvider.CreateMiniGamePaths(this.InfoModel);
			}
			// Doors are read independently of gfx, so items can be set even while the module is
			// inactive.
			bool flag2 = ((secret_key != null) ? secret_key.doors : null) != null;
			if (flag2)
			{
				this.PickableItems = (from door in secret_key.doors
				select door.ToModel()).ToArray<SecretKeyPickableItemModel>();
			}
			return new CollectResult(this.Id, this.Type, this.IsActive);
		}

		public SecretKeyInfoModel InfoModel { get; private set; }

		public SecretKeyPickableItemModel[] PickableItems { get; private set; }

		public SecretKeyMiniGamePathsData MiniGamePaths { get; private set; }

		public string SkinName
		{
			get
			{
				// Requires an active module, since InfoModel is null until a collect with
				// non-empty gfx.
				return this.InfoModel.ModName;
			}
		}

		public string Id
		{
			get
			{
				return "secret_key";
			}
		}

		public ModuleType Type
		{
			get
			{
				return ModuleType.PlugIn;
			}
		}

		public bool IsActive
		{
			get
			{
				return this.InfoModel != null;
			}
		}

		public bool HasAnyPickableItem
		{
			get
			{
				SecretKeyPickableItemModel[] pickableItems = this.PickableItems;
				return pickableItems != null && pickableItems.Any<SecretKeyPickableItemModel>();
			}
		}

		public SecretKeyPickableItemModel[] LostPickableItems
		{
			get
			{
				SecretKeyPickableItemModel[] pickableItems = this.PickableItems;
				// Both derived lists are rebuilt on every read. They are null when no items were
				// collected, and an empty array when none match.
				return (pickableItems != null) ? pickableItems.Where((SecretKeyPickableItemModel item) => !item.IsWon).ToArray<SecretKeyPickableItemModel>() : null;
			}
		}

		public SecretKeyPickableItemModel[] WonPickableItems
		{
			get
			{
				SecretKeyPickableItemModel[] pickableItems = this.PickableItems;
				return (pickableItems != null) ? pickableItems.Where((SecretKeyPickableItemModel item) => item.IsWon).ToArray<SecretKeyPickableItemModel>() : null;
			}
		}

		private static SecretKeyMiniGamePathsData CreateMiniGamePaths(SecretKeyInfoModel model)
		{
			// For ModName "red", the first path is
			// "dynamic/features/bingo_modules/secret_key/red/minigame.object". The other three
			// differ only in the file name.
			return new SecretKeyMiniGamePathsData(string.Format("dynamic/features/bingo_modules/secret_key/{0}", model.ModName + "/minigame.object"), string.Format("dynamic/features/bingo_modules/secret_key/{0}", model.ModName + "/minigame_item_anim.object"), string.Format("dynamic/features/bingo_modules/secret_key/{0}", model.ModName + "/minigame_internal_anim.object"), string.Format("dynamic/features/bingo_modules/secret_key/{0}", model.ModName + "/summary_item_anim.object"));
		}

		public void SavePickedItemGroupIndex(int index)
		{
			// Later saves are ignored while an index is pending, so only the first pick before a
			// claim is kept.
			if (this._firstPickedRewardGroupIndex == null)
			{
				this._firstPickedRewardGroupIndex = new int?(index);
			}
		}

		/// <summary>
		/// Returns the saved index and clears the slot. With nothing saved it returns 0, which a
		/// caller cannot tell apart from a saved 0.
		/// </summary>
		public int ClaimPickedItemGroupIndex()
		{
			int? firstPickedRewardGroupIndex = this._firstPickedRewardGroupIndex;
			bool flag = firstPickedRewardGroupIndex != null;
			int result;
			if (flag)
			{
				result = firstPickedRewardGroupIndex.Value;
				this._firstPickedRewardGroupIndex = null;
			}
			else
			{
				result = 0;
			}
			return result;
		}
	}
}
