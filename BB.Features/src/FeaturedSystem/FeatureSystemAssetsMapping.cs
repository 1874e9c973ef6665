/*
 * Turns asset paths into scene resource paths and pulls numeric data out of them. Every check
 * except IsSwfAsset is a case-insensitive substring match on a folder fragment. AsMappedScene
 * covers the families listed in AssetsPathMap, while hidden objects and craft have their own
 * mappers because their theme folder becomes part of the output. Icon lookups are separate:
 * TryGetIconPath asks the injected resolvers in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BB.Features.Models.Rewards;
using Packages;
using System.Text.RegularExpressions;

namespace BB.Features.FeaturedSystem
{
    public class FeatureSystemAssetsMapping
    {
        private const string AssetsFrames = @"/assets/avatarFrames/";
        private const string AssetsCollections = @"/assets/collections/";
        private const string AssetsDaubers = @"/assets/daubers/";
        private const string AssetsEmoticons = @"/assets/emoticons/";
        private const string AssetsStickers = @"/assets/albumStickers/";
        private const string AssetsChefIngredients = @"/assets/chefIngredients/";
        private const string AssetsBlitzmasStickers = @"/assets/albums/blitzmas/gc/";
        private const string AssetsMetaChallenges = @"/assets/metaChallenges/gc/";
        private const string AssetsPlayerTournaments = @"/assets/playerTournaments/gc/";
        private const string AssetsRewardContainers = @"/assets/giftCenter/rewardContainer/";
        private const string AssetsScratchCards = @"/assets/saveUp/gc";
        private const string AssetsBlast = @"/assets/blast/gc";
        private const string AssetsColoring = @"/assets/coloring/gc";
        private const string AssetsDice = @"/assets/dice/gc";
        private const string AssetsPickPack = @"/assets/pick_a_pack/gc";
        private const string AssetsHiddenObjects = @"/assets/hidden_objects/gc/";
        private const string AssetsCraft = @"/assets/craft/gc/";
        private const string AssetsPvp = @"/assets/pvp/gc/";
        private const string AssetsPostcards1 = @"/assets/lobby2/cityPostcards/";
        private const string AssetsPostcards2 = @"../lobby2/cityPostcards/";
        
        /// <summary>
        /// Maps a path fragment to a format string whose {0} receives the asset's file name without
        /// extension; a key can occur anywhere in the path, so paths in folders below it match too.
        /// </summary>
        private static readonly Dictionary<string, string> AssetsPathMap = new Dictionary<string, string>
        {
            [AssetsFrames] = "dynamic/features/frames/{0}/frame.object",
            [AssetsCollections] = "dynamic/features/collections/{0}/collection.object",
            [AssetsDaubers] = "dynamic/features/daubers/{0}/dauber.object",
            [AssetsBlitzmasStickers] = PackageList.BlitzmasAlbumRewardsPathFormat,
            [AssetsMetaChallenges] = "dynamic/features/meta_challenge/gc/{0}/scene.object",
            [AssetsPlayerTournaments] = "dynamic/features/tournament/gc/{0}/scene.object",
            [AssetsRewardContainers] = "dynamic/features/giftCenter/rewardContainer/{0}/scene.object",
            [AssetsScratchCards] = "dynamic/features/scratch_cards/gc/{0}/scene.object",
            [AssetsBlast] = "dynamic/features/blast/gc/{0}/scene.object",
            [AssetsColoring] = "dynamic/features/coloring/gc/{0}/scene.object",
            [AssetsDice] = "dynamic/features/dice/gc/{0}/scene.object",
            [AssetsPickPack] = "dynamic/features/pick_a_pack/gc/{0}/scene.object",
            [AssetsPvp] = "dynamic/features/pvp_bingo/gc/{0}/scene.object"
        };

        private readonly IItemComponentIconResolver[] _iconResolvers;

        public FeatureSystemAssetsMapping(IItemComponentIconResolver[] iconResolvers)
        {
            _iconResolvers = iconResolvers;
        }

        /// <summary>
        /// Asks each resolver in array order and stops at the first success. With no resolvers the
        /// result is false with an empty path; otherwise a failed lookup leaves path holding
        /// whatever the last resolver wrote.
        /// </summary>
        public bool TryGetIconPath(RewardType type, string itemId, out string path)
        {
            path = string.Empty;
            foreach (var resolver in _iconResolvers)
            {
                if (resolver.TryResolve(type, itemId, out path))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the format of the first entry found whose key occurs in the path, or null when
        /// none does. For "/assets/avatarFrames/123.swf" the frames key matches, the name is "123",
        /// and the result is "dynamic/features/frames/123/frame.object".
        /// </summary>
        public static string AsMappedScene(string assetPath)
        {
            foreach (var mapping in AssetsPathMap)
            {
                var assetsPrefix = mapping.Key;
                if (assetPath.IndexOf(assetsPrefix, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }

                var assetName = Path.GetFileNameWithoutExtension(assetPath);
                return string.Format(mapping.Value, assetName);
            }

            return null;
        }
        
        /// <summary>
        /// Reads the file name as an integer id: "/x/42.swf" gives 42, while "/x/gold.swf" or a
        /// number beyond int range gives -1.
        /// </summary>
        public static int GetContentId(string assetPath)
        {
            var assetName = Path.GetFileNameWithoutExtension(assetPath);
            if (int.TryParse(assetName, out var id))
            {
                return id;
            }

            return -1;
        }

        /// <summary>
        /// Only strips folders and extension: "/cityPostcards/paris.swf" gives "paris".
        /// </summary>
        public static string GetCityPrefix(string assetPath)
        {
            return Path.GetFileNameWithoutExtension(assetPath);
        }

        /// <summary>
        /// Expects two numeric folders before a numeric .swf name: "/albumStickers/3/2/17.swf"
        /// gives album 3 and rarity 2. On false, go by the return value, since a failed
        /// int.TryParse sets its out value to 0 rather than -1.
        /// </summary>
        public static bool TryGetAlbumStickerData(string assetPath, out int albumId, out int rarity)
        {
            albumId = -1;
            rarity = -1;
            var pattern = new Regex(@"\/(\d+)\/(\d+)\/\d+\.swf");
            var match = pattern.Match(assetPath);
            if (!match.Success)
            {
                return false;
            }

            return int.TryParse(match.Groups[1].Value, out albumId) && int.TryParse(match.Groups[2].Value, out rarity);
        }
        
        public static int GetChefRestaurantId(string assetPath)
        {
            // Takes the numeric folder just before a numeric .swf name:
            // "/chefIngredients/5/12.swf" gives 5; anything else gives -1.
            var pattern = new Regex(@"\/(\d+)\/\d+\.swf");
            var match = pattern.Match(assetPath);
            if (match.Success && int.TryParse(match.Groups[1].Value, out var id))
            {
                return id;
            }

            return -1;
        }

        /// <summary>
        /// The parent folder becomes the theme: "/hidden_objects/gc/forest/scene1.swf" maps to
        /// "dynamic/features/hidden_objects/themes/forest/gc/scene1.object".
        /// </summary>
        public static string GetHiddenObjectsMappedScene(string assetPath)
        {
            var theme = Path.GetFileName(Path.GetDirectoryName(assetPath));
            var sceneName = Path.GetFileNameWithoutExtension(assetPath);
            return $"dynamic/features/hidden_objects/themes/{theme}/gc/{sceneName}.object";
        }
        
        /// <summary>
        /// Same layout as GetHiddenObjectsMappedScene, under the craft themes folder.
        /// </summary>
        public static string GetCraftMappedScene(string assetPath)
        {
            var theme = Path.GetFileName(Path.GetDirectoryName(assetPath));
            var sceneName = Path.GetFileNameWithoutExtension(assetPath);
            return $"dynamic/features/craft/themes/{theme}/gc/{sceneName}.object";
        }

        /// <summary>
        /// The Is*Asset checks below return true when their folder fragment appears anywhere in the
        /// path, ignoring case.
        /// </summary>
        public static bool IsEmoticonAsset(string assetPath)
        {
            return assetPath.IndexOf(AssetsEmoticons, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsDauberAsset(string assetPath)
        {
            return assetPath.IndexOf(AssetsDaubers, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Accepts both the absolute folder and the relative "../lobby2" form of the postcards
        /// path.
        /// </summary>
        public static bool IsPostcardAsset(string assetPath)
        {
            return assetPath.IndexOf(AssetsPostcards1, StringComparison.OrdinalIgnoreCase) >= 0 ||
                   assetPath.IndexOf(AssetsPostcards2, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        
        public static bool IsAlbumStickerAsset(string assetPath)
        {
            return assetPath.IndexOf(AssetsStickers, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        
        public static bool IsChefIngredientAsset(string assetPath)
        {
            return assetPath.IndexOf(AssetsChefIngredients, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsHiddenObjectsAsset(string assetPath)
        {
            return assetPath.IndexOf(AssetsHiddenObjects, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        
        public static bool IsCraftAsset(string assetPath)
        {
            return assetPath.IndexOf(AssetsCraft, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        
        /// <summary>
        /// Unlike the other checks, this compares the end of the string case-sensitively under the
        /// current culture, so ".SWF" returns false.
        /// </summary>
        public static bool IsSwfAsset(string assetPath)
        {
            return assetPath.EndsWith(".swf");
        }
    }
}
