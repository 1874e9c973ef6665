using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// All durations are sent as int milliseconds and converted to TimeSpan on the client.
    /// </summary>
    internal class RoundDto
    {
        /// <summary>
        /// Задержка начала раунда (мс).
        /// </summary>
        public int loadingMs;
    
        /// <summary>
        /// Время раунда (мс). - таймер до конца уровня.
        /// </summary>
        public int roundMs;
        
        /// <summary>
        /// Предупреждение о конце уровня (мс).
        /// отписка от события таймера происходит при &lt; 0.
        /// </summary>
        public int warningMs;
        
        /// <summary>
        /// Без учета покупки за реал.
        /// Предупреждение для покупки подсказки (мс).
        /// </summary>
        public int hintsWarningMs;
        
        /// <summary>
        /// Количество видимых предметов.
        /// Соответствует длине collider.slots.
        /// </summary>
        public int[] visibleItems;

        /// <summary>
        /// Список предметов для поиска.
        /// Длина соответствует visibleItems.
        /// </summary>
        public SlotDto[] slots;
        
        /// <summary>
        /// Список мгновенных наград, которые игрок получит при завершении постановки
        /// </summary>
        public RewardDto[][] instantRewardViews;
    }
}
