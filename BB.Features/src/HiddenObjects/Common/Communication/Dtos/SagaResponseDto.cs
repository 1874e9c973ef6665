using BB.Features.FeaturedSystem.Dto;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Reply to opening a saga. Only refund and narrativeOpenSaga may be null.
    /// </summary>
    internal class SagaResponseDto : SaveUpResponseDto
    {
        /// <summary>
        /// Данные игры.
        /// </summary>
        public GameDataDto gameData;
        
        /// <summary>
        /// Данные нагрузки саги.
        /// </summary>
        public SagaDto saga;
    
        /// <summary>
        /// Информация о виджете покупки подсказок.
        /// </summary>
        public HintsWidgetDto hintsWidget;

        /// <summary>
        /// Открытые фичи.
        /// </summary>
        public FeatureDto[] featuresOpen;
        
        /// <summary>
        /// Нужно ли показывать игроку попап приза за тройку (включает в себя помощь 4 уровнях в саге)
        /// </summary>
        public RefundDto refund;

        /// <summary>
        /// Сториборд, который сопутствует открытию саги.
        /// </summary>
        public NarrativeDto narrativeOpenSaga;
        
        /// <summary>
        /// Флаг включенного туториала для данной саги
        /// </summary>
        public bool tutorialIsActive;
        
        /// <summary>
        /// В начале первого раунда первой саги предлагаем игроку включить звук (или выключить неистовый звон подсказок)
        /// </summary>
        public bool showSoundPopup;
    }
}
