using BB.Features.Communication.Rewards.Dto;
using BB.Features.HiddenObjects.Common.Models;

namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Adds the level-card fields shown in the saga map and in the finish reply to the theme id.
    /// </summary>
    internal class LevelCardDto : LevelDto
    {
        /// <summary>
        /// Порядковый номер уровня.
        /// </summary>
        public int number;
        
        /// <summary>
        /// Цена уровня.
        /// </summary>
        public int price;
        
        /// <summary>
        /// Есть ли скидка на уровень.
        /// </summary>
        public bool isSale;
        
        /// <summary>
        /// Количество предметов на поле.
        /// </summary>
        public int itemCount;
        
        /// <summary>
        /// Название уровня.
        /// </summary>
        public string title;

        /// <summary>
        /// Статус уровня.
        /// </summary>
        public LevelStatus status;
        
        /// <summary>
        /// Уровень сложности уровня.
        /// </summary>
        public int difficulty;
        
        /// <summary>
        /// Является ли уровень эксклюзивным.
        /// </summary>
        public bool exclusive;
        
        /// <summary>
        /// Нагрузка наград, которые игрок получает после прохождения уровня
        /// </summary>
        public RewardDto[] rewardViews;
    }
}
