using System.Collections.Generic;
using Core.Utils;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Dto;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Reply to finishing a round. Fields that the converter reads without a null check must be
    /// sent by the server.
    /// </summary>
    internal class FinishLevelRoundResponseDto : SaveUpResponseDto, IDataEnumerator<RewardDto>
    {
        /// <summary>
        /// Прогресс игры.
        /// </summary>
        public HiddenObjectsProgressDto bcsWidgetProgress;
        
        /// <summary>
        /// Данные игры.
        /// </summary>
        public GameDataDto gameData;
        
        /// <summary>
        /// null - не все уровни саги пройдены.
        /// </summary>
        public LevelCardDto level; // В Nullable нельзя оборачивать ссылочные типы
    
        /// <summary>
        /// Уровень пройден? Да - считать прогресс только по уровням.
        /// </summary>
        public bool isLevelCompleted;

        /// <summary>
        /// Null - саги еще не завершены. 
        /// </summary>
        public SagaDto saga;
        
        /// <summary>
        /// Сага пройдена? Да - считать прогресс по сагам.
        /// </summary>
        public bool isSagaCompleted;
    
        /// <summary>
        /// Количество бесплатных подсказок, добавляемых после прохождения уровня/саги.
        /// </summary>
        public int freeHintsAmount;
        
        /// <summary>
        /// Информация о виджете покупки подсказок.
        /// </summary>
        public HintsWidgetDto hintsWidget;

        /// <summary>
        /// Сториборд, который сопутствует завершению саги.
        /// Null - не показывать историю.
        /// </summary>
        public NarrativeDto narrativeAfterLevelUnlock;
        
        /// <summary>
        /// Сториборд, который сопутствует завершению уровня.
        /// Null - не показывать историю.
        /// </summary>
        public NarrativeDto narrativeAfterRound;

        /// <summary>
        /// Список наград.
        /// </summary>
        public RewardDto[] instantRewardViews;

        /// <summary>
        /// Список наград.
        /// </summary>
        public RewardDto[] levelCompleteRewardViews;
        
        /// <summary>
        /// Вероятные награды за прохождение уровня, используется только для расчета заданий ДВО.
        /// </summary>
        public RewardDto[] levelRewards;

        /// <summary>
        /// Passed to Feedpost.FromBragInfo to build the feed post for completing the level.
        /// </summary>
        public BragInfoDto levelCompleteBragInfo;

        /// <summary>
        /// Only levelRewards is enumerated as this reply's rewards. A missing array yields an empty
        /// sequence rather than null.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate()
        {
            return levelRewards ?? Array<RewardDto>.Empty;
        }
    }
}
