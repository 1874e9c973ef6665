using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.DaubToCollect.Common
{
	/// <summary>
	/// Builds the asset paths of the daub-to-collect items in the module's package; every resolver
	/// returns false with a null path unless the modifier is DaubToCollect and the module is active.
	/// </summary>
	internal class DaubToCollectModPathResolver : IModIdlePathResolver, IModSoundPathResolver, IModPickPathResolver,
		IModShowAnimPathResolver, IModSummaryPathResolver
	{
		private readonly IDaubToCollectInfoProvider _infoProvider;

		public DaubToCollectModPathResolver(IDaubToCollectInfoProvider infoProvider)
		{
			_infoProvider = infoProvider;
		}

		private string BundleId => $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}";

		public bool TryResolveModIdlePath(BingoModifiers mod, out string path) => TryResolve(mod, "item_idle.object", out path);

		public bool TryResolveModPickPath(BingoModifiers mod, out string path) => TryResolve(mod, "item_pick.object", out path);

		public bool TryResolveModShowAnimPath(BingoModifiers mod, out string path) => TryResolve(mod, "item_show.object", out path);

		public bool TryResolveModSummaryPath(BingoModifiers mod, out string path) => TryResolve(mod, "item_summary.object", out path);

		public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
		{
			paths = TryResolve(mod, "sounds.object", out var path) ? new[] {path} : null;
			return paths != null;
		}

		private bool TryResolve(BingoModifiers mod, string name, out string path)
		{
			path = mod == BingoModifiers.DaubToCollect && _infoProvider.IsActive ? $"{BundleId}/{name}" : null;
			return path != null;
		}
	}
}
