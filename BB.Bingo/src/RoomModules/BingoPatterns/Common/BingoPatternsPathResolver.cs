/*
 * Builds asset paths for the bingo patterns feature from the provider's skin name. The main bundle
 * holds the pattern and popup objects, and a config bundle holds config.json. Both bundle ids are
 * computed on first use and then cached, so the skin name is captured at that moment.
 */
using System.Collections.Generic;

#nullable enable
namespace BB.Bingo.RoomModules.BingoPatterns.Common
{
	internal class BingoPatternsPathResolver : IBingoPatternsPathResolver
	{
		private readonly IBingoPatternsInfoProvider _bingoPatternsInfoProvider;
		private string? _mainBundleId;
		private string? _configBundleId;

		/// <summary>
		/// The cached id is never reset, so a later skin change on the provider does not alter it.
		/// </summary>
		private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_bingoPatternsInfoProvider.SkinName}");

		private string ConfigBundleId => _configBundleId ?? (_configBundleId = $"dynamic/features/bingo_modules/feature_mods/{_bingoPatternsInfoProvider.SkinName}_external/{"config"}");

		public BingoPatternsPathResolver(IBingoPatternsInfoProvider bingoPatternsInfoProvider)
		{
			_bingoPatternsInfoProvider = bingoPatternsInfoProvider;
		}

		public IReadOnlyCollection<string> GetOptionalBundleIds()
		{
			// Both bundles are reported as optional, main first, then config.
			return new string[2] { MainBundleId, ConfigBundleId };
		}

		public string ResolvePatternViewPath()
		{
			return MainBundleId + "/pattern.object";
		}

		public string ResolvePatternsPopupPath()
		{
			return MainBundleId + "/popup.object";
		}

		public string ResolveConfigPath()
		{
			return ConfigBundleId + "/config.json";
		}
	}
}
