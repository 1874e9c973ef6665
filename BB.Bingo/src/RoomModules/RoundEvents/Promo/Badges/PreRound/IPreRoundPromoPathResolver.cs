namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound
{
    /// <summary>
    /// Resolves pre-round paths for the badge itself and for the holder that wraps it, both from
    /// the same custom asset name.
    /// </summary>
    internal interface IPreRoundPromoPathResolver
    {
        /// <summary>
        /// Определяет путь бэйджа по пользовательскому пути ресурса.
        /// </summary>
        string ResolveBadgePath(string assetName);

        /// <summary>
        /// Определяет путь бэйджа-для-бэйджа по пользовательскому пути ресурса.
        /// </summary>
        string ResolveBadgeHolderPath(string assetName);
    }
}
