/*
 * Builds resource paths for the carousel scene and for the per-skin tip views. It also lists both
 * bundle ids, which the module controller passes to its asset loader as optional bundles.
 */
namespace BB.Bingo.RoomModules.WaitRackTips.Common
{
	internal class WaitRackTipsPathResolver : IWaitRackTipsPathResolver
	{
		private readonly IWaitRackTipsInfoProvider _infoProvider;

		private string _tipsSceneBundleId;
		private string _tipsBundleId;

		private string TipsSceneBundleId => _tipsSceneBundleId ?? (_tipsSceneBundleId = "dynamic/features/bingo_modules/wait_rack_tips/carousel");
		/// <summary>
		/// Cached on first use, so the skin name is read only once and later changes to it are not
		/// picked up.
		/// </summary>
		private string TipsBundleId => _tipsBundleId ?? (_tipsBundleId = $"dynamic/features/bingo_modules/wait_rack_tips/{_infoProvider.SkinName}");

		public WaitRackTipsPathResolver(IWaitRackTipsInfoProvider infoProvider)
		{
			_infoProvider = infoProvider;
		}
		
		public string ResolveTipsSceneViewPath()
		{
			return TipsSceneBundleId + "/scene#.object";
		}

		public string ResolveTipViewPath(string objectName)
		{
			// Tip views sit inside the skin bundle, with objectName appended after a slash.
			return TipsBundleId + "/" + objectName;
		}

		public System.Collections.Generic.IReadOnlyCollection<string> GetOptionalBundleIds()
		{
			return new[]
			{
				TipsSceneBundleId,
				TipsBundleId
			};
		}
	}
}
