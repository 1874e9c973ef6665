namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame
{
    /// <summary>
    /// Path resolution for mini-game promo badges. A custom asset name is resolved directly.
    /// Otherwise the Try method falls back to the activator module's path and returns false when
    /// none exists.
    /// </summary>
    internal interface IMiniGamePromoPathResolver
    {
        /// <summary>
        /// Определяет путь по пользовательскому пути.
        /// </summary>
        string ResolveByCustomAssetPath(string assetName);

        /// <summary>
        /// Определят путь по модулю-активатору.
        /// </summary>
        bool TryResolveByActievModulePath(out string path);
    }
}
