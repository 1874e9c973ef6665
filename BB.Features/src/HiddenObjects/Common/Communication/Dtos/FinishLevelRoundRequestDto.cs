using BB.Features.HiddenObjects.Common.Models;
using BB.MonosyneExt;

namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Request body sent when a round ends. hiddenObjectsId comes from the base request.
    /// </summary>
    internal class FinishLevelRoundRequestDto : HiddenObjectsRequestDto
    {
        /// <summary>
        /// Номер открытого уровня.
        /// </summary>
        public int levelNumber;
        
        /// <summary>
        /// Действия кликов игрока.
        /// </summary>
        public ClickDto[] clicks;
        
        /// <summary>
        /// Информация о времени прохождения уровня игроком.
        /// </summary>
        public LevelRoundTimeDto roundTime;
        
        /// <summary>
        /// Список ненайденных предметов.
        /// </summary>
        public int[] notDisplayedItems;
    }
}
