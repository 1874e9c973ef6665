namespace BB.Features.Assets.Utils
{
    /// <summary>
    /// The packages scene resources are loaded from, by the scope they serve.
    /// </summary>
    public static class AssetScopeType
    {
        /// <summary>
        /// The built-in package of scenes every part of the game shares (fonts, common widgets).
        /// </summary>
        public const string Shared = "builtin/shared";
    }
}
