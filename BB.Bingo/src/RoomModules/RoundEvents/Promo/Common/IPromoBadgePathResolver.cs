namespace BB.Bingo.RoomModules.RoundEvents.Promo.Common
{
    /// <summary>
    /// Resolves promo badge paths for inside the room and for the pre-rack, and gives a fallback
    /// through the activator module.
    /// </summary>
    internal interface IPromoBadgePathResolver
    {
        /// <summary>
        /// Разрешает путь бэйджа в комнаты.
        /// </summary>
        string ResolveRoundPromoBadgeViewPath(string assetName);
        
        /// <summary>
        /// Разрешает путь бэйджа в Pre-Rack(до комнаты).
        /// </summary>
        string ResolvePreRoundPromoBadgeViewPath(string assetName);

        /// <summary>
        /// Определят путь по модулю-активатору.
        /// </summary>
        bool TryResolveByActiveModulePath(out string path);
    }
}
