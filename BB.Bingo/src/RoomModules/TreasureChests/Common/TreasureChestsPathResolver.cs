/*
 * Maps the treasure chest mods to asset paths. Built-in chest art lives under
 * builtin/bingo/bingo_modules/chests/chest{level}/, and chest0 is used when the BFF module is
 * inactive. When it is active, the selected bundle's chest level picks the folder. Decorations are
 * remote assets found under dynamic/features/bingo_modules/chests_decorations/ by resource name.
 * The four Try methods accept only Treasure and BrandedTreasure and return false with a null path
 * for any other modifier.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.RoomBasis.Bff.Common;

namespace BB.Bingo.RoomModules.TreasureChests.Common
{
	internal class TreasureChestsPathResolver :
		ITreasureChestsPathResolver,
		IModIdlePathResolver,
		IModShowAnimPathResolver,
		IModPickPathResolver,
		IModSummaryPathResolver
	{
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;


		public TreasureChestsPathResolver(IBffModuleInfoProvider bffModuleInfoProvider)
		{
			_bffModuleInfoProvider = bffModuleInfoProvider;
		}


		/// <summary>
		/// Level 3 resolves to "builtin/bingo/bingo_modules/chests/chest3/chest_icon.object".
		/// </summary>
		public string ResolveChestIconPath(int level) =>
			ResolveChestObjectPath(level, "chest_icon.object");

		public string ResolveChestPowerUpIconPath(int level) =>
			ResolveChestObjectPath(level, "chest_powerup.object");

		/// <summary>
		/// Resource "gold" at level 2 gives
		/// ".../chests_decorations/gold/round_2_decoration.object".
		/// </summary>
		public string ResolveInRoundChestDecorationPath(string resourceName, int level) =>
			$"dynamic/features/bingo_modules/chests_decorations/{resourceName}/round_{level}_decoration.object";

		public string ResolveBffChestDecorationPath(string resourceName) =>
			$"dynamic/features/bingo_modules/chests_decorations/{resourceName}/generic_decoration.object";

		public string ResolveSummaryChestDecorationPath(string resourceName) =>
			$"dynamic/features/bingo_modules/chests_decorations/{resourceName}/summary_generic_decoration.object";


		/// <summary>
		/// Unlike the pick and summary resolvers, idle fails instead of falling back when the
		/// module is active without a bundle.
		/// </summary>
		public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
		{
			if (mod != BingoModifiers.Treasure && mod != BingoModifiers.BrandedTreasure)
			{
				path = null;
				return false;
			}

			if (_bffModuleInfoProvider.IsActive)
			{
				// This checks SelectedBundle for null directly, while the pick and summary
				// resolvers test IsBundleSelected.
				if (_bffModuleInfoProvider.SelectedBundle == null)
				{
					path = null;
					return false;
				}

				var chest = _bffModuleInfoProvider.SelectedBundle.Chest;
				path = ResolveChestCoverPath(chest.Level);
			}
			else
				path = GetChestFullPath("chest.object");

			return true;
		}

		/// <summary>
		/// Follows the same rules as the idle resolver, but returns the chest_anim object.
		/// </summary>
		public bool TryResolveModShowAnimPath(BingoModifiers mod, out string path)
		{
			if (mod != BingoModifiers.Treasure && mod != BingoModifiers.BrandedTreasure)
			{
				path = null;
				return false;
			}

			if (_bffModuleInfoProvider.IsActive)
			{
				if (_bffModuleInfoProvider.SelectedBundle == null)
				{
					path = null;
					return false;
				}

				var chest = _bffModuleInfoProvider.SelectedBundle.Chest;
				path = ResolveChestAnimationPath(chest.Level);
			}
			else
				path = GetChestFullPath("chest_anim.object");

			return true;
		}

		public bool TryResolveModPickPath(BingoModifiers mod, out string path)
		{
			if (mod != BingoModifiers.Treasure && mod != BingoModifiers.BrandedTreasure)
			{
				path = null;
				return false;
			}

			// When the module is active but no bundle is selected, the pick animation falls back
			// to the level 0 artwork instead of failing.
			path = _bffModuleInfoProvider.IsActive && _bffModuleInfoProvider.IsBundleSelected ?
				ResolveChestCollectAnimationPath(_bffModuleInfoProvider.SelectedBundle.Chest.Level) :
				GetChestFullPath("chest_pick.object");

			return true;
		}

		/// <summary>
		/// Uses the same fallback as the pick resolver: a bundle chest at level 2 gives
		/// ".../chest2/chest_summary.object", otherwise ".../chest0/chest_summary.object".
		/// </summary>
		public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
		{
			if (mod != BingoModifiers.Treasure && mod != BingoModifiers.BrandedTreasure)
			{
				path = null;
				return false;
			}

			path = _bffModuleInfoProvider.IsActive && _bffModuleInfoProvider.IsBundleSelected ?
				ResolveChestSummaryPath(_bffModuleInfoProvider.SelectedBundle.Chest.Level) :
				GetChestFullPath("chest_summary.object");

			return true;
		}


		private static string ResolveChestCoverPath(int level) =>
			ResolveChestObjectPath(level, "chest.object");

		private static string ResolveChestAnimationPath(int level) =>
			ResolveChestObjectPath(level, "chest_anim.object");

		private static string ResolveChestCollectAnimationPath(int level) =>
			ResolveChestObjectPath(level, "chest_pick.object");

		private static string ResolveChestSummaryPath(int level) =>
			ResolveChestObjectPath(level, "chest_summary.object");

		/// <summary>
		/// The level is inserted as is, with no range check, so the folder name follows whatever
		/// level the bundle reports.
		/// </summary>
		private static string ResolveChestObjectPath(int level, string objectName) =>
			$"builtin/bingo/bingo_modules/chests/chest{level}/{objectName}";

		/// <summary>
		/// Gives the same result as ResolveChestObjectPath(0, objectName).
		/// </summary>
		private static string GetChestFullPath(string objectName) =>
			$"builtin/bingo/bingo_modules/chests/chest0/{objectName}";
	}
}
