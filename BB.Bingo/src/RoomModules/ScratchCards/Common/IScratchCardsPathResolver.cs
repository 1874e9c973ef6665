namespace BB.Bingo.RoomModules.ScratchCards.Common
{
    /// <summary>
    /// Resource paths for the scratch card badges and widgets. The indicator and the start badge
    /// each have their own holder or container path.
    /// </summary>
    public interface IScratchCardsPathResolver
    {
        /// <summary>
        /// Разрешает путь ресурса индикатора-счётчика набора карт
        /// </summary>
        string GetBuyCardsIndicatorPath();

        /// <summary>
        /// Разрешает путь ресурса-холдера для индикатора-счётчика набора карт
        /// </summary>
        string GetBuyCardsIndicatorHolderPath();

        /// <summary>
        /// Разрешает путь ресурса бейджа-представления скретч событий(начало задачи, закасупка) 
        /// </summary>
        string GetStartMiniGameBadgeViewPath();
        
        /// <summary>
        /// Разрешает путь ресурса бейджа-контейнера-представления(для бейджа)
        /// </summary>
        string GetStartMiniGameBadgeContainerViewPath();
        
        /// <summary>
        /// Разрешает путь ресурса бейджа-представления выбора карт(скретч, фойл, ...)
        /// </summary>
        string GetPreRoundTopWidgetPath();
    }
}
