namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Present only when the click hit an item.
    /// </summary>
    internal class FoundItemDto
    {
        /// <summary>
        /// Индекс найденного предмета клика.
        /// </summary>
        public int itemNumber;
        
        /// <summary>
        /// Флаг, был ли использован данной клик для применения подсказки.
        /// </summary>
        public bool usedHint;
    }
}
