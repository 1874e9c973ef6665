using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Reply to a round request. round and penalties must be present, because the converter reads
    /// them without null checks.
    /// </summary>
    internal class LevelRoundResponseDto : SaveUpResponseDto
    {
        /// <summary>
        /// Данные игры.
        /// </summary>
        public GameDataDto gameData;
        
        /// <summary>
        /// Данные нагрузки уровня.
        /// </summary>
        public LevelDto level;
    
        /// <summary>
        /// Информация о раунде.
        /// </summary>
        public RoundDto round;
        
        /// <summary>
        /// Штрафы до конца раунда.
        /// Штрафом считается момент, когда предметов для поиска осталось &lt;= внутреннего порога УК.
        /// </summary>
        public PenaltyDto[] penalties;

        /// <summary>
        /// Сториборд, который сопутствует открытию уровня.
        /// </summary>
        public NarrativeDto narrativeBeforeRound;
    }
}
