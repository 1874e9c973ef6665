/*
 * Builds the asset paths for the communal-symbol skin. A main bundle and an external config bundle
 * are both derived from the skin name, and each view path is a fixed file name under the main
 * bundle. The same paths also serve the bingo-button resolver.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Card;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
    internal class CommunalSymbolPathResolver : ICommunalSymbolPathResolver, IBingoButtonPathResolver
    {
        private const string ConfigFolderName = "config";
        private const string ConfigFileName = "config.json";
        private const string CardViewPath = "card.object";
        private const string RoundFeatureBarViewPath = "round_widget#.object";
        private const string RoundSymbolViewPath = "communal_symbol_fly#.object";
        private const string RoundCardSymbolViewPath = "communal_symbol_fly_card#.object";
        private const string CardSymbolItemViewPath = "item_bounce_card#.object";
        private const string ModShowAnimationViewPath = "mod_show_anim.object";
        private const string CardWaveEffectViewPath = "card_wave_effect.object";
        private const string BingoButtonViewPath = "bingo_btn.object";

        private readonly ICommunalSymbolInfoProvider _communalSymbolInfoProvider;
        private string _mainBundleId;
        private string _configBundleId;

        /// <summary>
        /// The ??= caches the id on first use. A skin name that changes later is not picked up, and
        /// InfoModel must already be set, or SkinName throws.
        /// </summary>
        private string MainBundleId => _mainBundleId ??= $"dynamic/features/bingo_modules/feature_mods/{_communalSymbolInfoProvider.SkinName}";
        /// <summary>
        /// For skin "x" this gives "dynamic/features/bingo_modules/feature_mods/x_external/config".
        /// </summary>
        private string ConfigBundleId => _configBundleId ??= $"dynamic/features/bingo_modules/feature_mods/{_communalSymbolInfoProvider.SkinName}_external/{ConfigFolderName}";
        
        public CommunalSymbolPathResolver(ICommunalSymbolInfoProvider communalSymbolInfoProvider)
        {
            _communalSymbolInfoProvider = communalSymbolInfoProvider;
        }

        /// <summary>
        /// Both bundle ids are listed, so reading them also fixes the cached values.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds() => new[] { MainBundleId, ConfigBundleId };
        /// <summary>
        /// For skin "x" this gives ".../x_external/config/config.json".
        /// </summary>
        public string ResolveConfigPath() => $"{ConfigBundleId}/{ConfigFileName}";
        public string ResolveCardViewPath() => $"{MainBundleId}/{CardViewPath}";
        public string ResolveRoundFeatureBarViewPath() => $"{MainBundleId}/{RoundFeatureBarViewPath}";
        public string ResolveRoundSymbolViewPath() => $"{MainBundleId}/{RoundSymbolViewPath}";
        public string ResolveRoundCardSymbolViewPath() => $"{MainBundleId}/{RoundCardSymbolViewPath}";
        public string ResolveCardSymbolItemViewPath() => $"{MainBundleId}/{CardSymbolItemViewPath}";
        public string ResolveModShowAnimationViewPath() => $"{MainBundleId}/{ModShowAnimationViewPath}";
        public string ResolveCardWaveEffectViewPath() => $"{MainBundleId}/{CardWaveEffectViewPath}";
        /// <summary>
        /// Every card model gets the same button path and the result true.
        /// </summary>
        public bool TryResolveModBingoButtonPath(BingoCardModel model, out string path)
        {
            path = $"{MainBundleId}/{BingoButtonViewPath}";
            return true;
        }
    }
}
