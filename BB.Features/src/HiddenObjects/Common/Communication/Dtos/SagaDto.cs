using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// A saga with its level cards and its completion rewards. The levels and the rewards are both
    /// read without null checks.
    /// </summary>
    internal class SagaDto
    {
        /// <summary>
        /// Название саги.
        /// </summary>
        public string title;
        
        /// <summary>
        /// Уровни в нагрузке.
        /// </summary>
        public LevelCardDto[] levels;
        
        /// <summary>
        /// Нагрузка наград, которые игрок получает после прохождения серии
        /// </summary>
        public RewardDto[] completeRewardViews;
    }
}
