/*
 * Builds asset paths for the chef basket modifier's idle, pick, show-animation and summary
 * objects, under the chest folder of the chef's restaurant. Any other modifier is left unresolved.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.Chef.Common
{
	internal class ChefPathResolver : 
		IModIdlePathResolver,
		IModPickPathResolver,
		IModShowAnimPathResolver,
		IModSummaryPathResolver
	{
		private const string ChefBasketPathFormat = "dynamic/features/chef/restaurants/{0}/bingo/chest_chef";
		private readonly IChefInfoProvider _infoProvider;
		private string _resourcePath;

		public ChefPathResolver(IChefInfoProvider infoProvider)
		{
			_infoProvider = infoProvider;
		}

		/// <summary>
		/// Formatted once on first use and then cached, so a later change of RestaurantId is not
		/// picked up.
		/// </summary>
		private string ResourcePath =>
			_resourcePath ?? (_resourcePath =
				                 string.Format(ChefBasketPathFormat, _infoProvider.SpecialChestModel.RestaurantId));

		public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
		{
			return TryResolvePath(mod, "chest.object", out path);
		}

		public bool TryResolveModPickPath(BingoModifiers mod, out string path)
		{
			return TryResolvePath(mod, "chest_pick.object", out path);
		}

		public bool TryResolveModShowAnimPath(BingoModifiers mod, out string path)
		{
			return TryResolvePath(mod, "chest_anim.object", out path);
		}
		
		public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
		{
			return TryResolvePath(mod, "chest_summary.object", out path);
		}

		private bool TryResolvePath(BingoModifiers mod, string objectPathConstant, out string path)
		{
			path = null;
			// Example: with RestaurantId 12, the pick path is
			// dynamic/features/chef/restaurants/12/bingo/chest_chef/chest_pick.object. Other
			// modifiers keep path null and return false.
			if (mod==BingoModifiers.ChefBasket)
			{
				path = $"{ResourcePath}/{objectPathConstant}";
			}
			return !string.IsNullOrEmpty(path);
		}
	}
}
