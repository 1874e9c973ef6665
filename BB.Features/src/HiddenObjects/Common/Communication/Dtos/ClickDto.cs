namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// One player click within a round. It is built by ConvertToClickDtos from a ClickModel.
    /// </summary>
    internal class ClickDto
    {
        /// <summary>
        /// Unix-таймстамп отправленного клика.
        /// </summary>
        public long time;
        
        /// <summary>
        /// Информация о найденном при клике предмете.
        /// null - предмет не был найден. Индекс найденного предмета начинается с 0.
        /// </summary>
        public FoundItemDto foundItem;
        
        /// <summary>
        /// Итоговое время игрового таймера после применения штрафа от наказания.
        /// Если клик не попал по предмету, то должно быть равно 0.
        /// </summary>
        public int penaltySecond;
    }
}
