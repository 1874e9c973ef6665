/*
 * String helpers that turn featured asset names into scene paths and bundle ids, and that classify
 * assets by their file extension.
 */
using System.Text.RegularExpressions;

namespace BB.Features.FeaturedSystem
{
    internal static class FeaturedSystemHelper
    {
        public const string LibraryAssetPrefix = "LIB_";
        public const string ObjectPostfix = ".object";
        public const string SwfPostfix = ".swf";
        public const string Mp4Postfix = ".mp4";
        public const string PackageBip = "package.bip";

        public const string FeaturedFolder = "featured";

        private const string VideoExtension = ".bik";

        /// <summary>
        /// Removes all spaces and drops the first LIB_-length characters without checking that they
        /// are the prefix. It then adds .object and lowercases the whole path, so "LIB_My Asset"
        /// gives "external/features/lib/myasset.object". Input shorter than the prefix after space
        /// removal makes Substring throw.
        /// </summary>
        public static string AsLibraryScene(this string asset)
        {
            return ("external/features/lib/" + asset
                        .Replace(" ", string.Empty)
                        .Substring(LibraryAssetPrefix.Length) + ObjectPostfix)
                .ToLowerInvariant();
        }

        /// <summary>
        /// For example, "promo" gives "featured/promo/scene.object".
        /// </summary>
        public static string AsFeaturedScene(string asset)
        {
            return AsFeaturedAssetBundleId(asset) + "/scene.object";
        }

        public static string AsBundleScene(string bundleId)
        {
            return $"{bundleId}/scene.object";
        }
        
        public static string AsFeaturedAssetBundleId(string asset)
        {
            return $"{FeaturedFolder}/{asset}";
        }

        public static string StripSwfPostfixIfAny(this string asset)
        {
            if (asset.EndsWith(SwfPostfix))
            {
                return asset.Substring(0, asset.Length - SwfPostfix.Length);
            }

            return asset;
        }

        /// <summary>
        /// Swaps a trailing mp4 extension for .bik, so "intro.mp4" becomes "intro.bik". Other names
        /// come back unchanged.
        /// </summary>
        public static string ChangeVideoFileExtension(string asset)
        {
            return Regex.Replace(asset, ".mp4$", VideoExtension);
        }

        public static bool IsSwfAsset(string asset)
        {
            return asset.EndsWith(SwfPostfix);
        }

        public static bool IsMp4Asset(string asset)
        {
            return asset.EndsWith(Mp4Postfix);
        }

        /// <summary>
        /// Anything that is neither swf nor mp4 counts as an image, including names with no
        /// extension.
        /// </summary>
        public static bool IsImageAsset(string asset)
        {
            return !IsSwfAsset(asset) && !IsMp4Asset(asset);
        }
    }
}
