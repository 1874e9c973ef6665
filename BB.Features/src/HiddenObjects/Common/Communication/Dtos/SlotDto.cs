namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// One item the player must find, copied into SlotModel.
    /// </summary>
    internal class SlotDto
    {
        /// <summary>
        /// Идентификатор предмета.
        /// </summary>
        public int itemId;
        
        /// <summary>
        /// Отрисовывается опциональный маркер в зависимости наличия ключа.
        /// </summary>
        public bool showIcon;
    
        /// <summary>
        /// Описание задачи для поиска предмета.
        /// </summary>
        public string description;
    }
}
