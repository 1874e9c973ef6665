using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Data
{
    /// <summary>
    /// Данные обработчика персонального прогрессивного ядра версии 1.
    /// </summary>
    public class PersonalProgressiveV1Data : IFlowProcessorData
    {
        /// <summary>
        /// Требуемое значение.
        /// </summary>
        public readonly int Goal;
        /// <summary>
        /// Текущее значение.
        /// </summary>
        public readonly int CurrentValue;
        /// <summary>
        /// Прогрессивный символ.
        /// </summary>
        public readonly int SymbolId;
        /// <summary>
        /// Ставка БШ, при которой ядро определило необходимое количество символов и предложило их выпадение.
        /// </summary>
        public readonly int CoinValue;
        /// <summary>
        /// Символы, выпавшие в режиме бонуса.
        /// </summary>
        public readonly int OverlaySymbolsCount;
        /// <summary>
        /// Информация об оверлее.
        /// </summary>
        public readonly OverlayInfo[] OverlayInfo;
        /// <summary>
        /// Идентификатор виртуального аппарата.
        /// </summary>
        public readonly int ApparatusId;

        /// <summary>
        /// Параметризованный конструктор.
        /// </summary>
        public PersonalProgressiveV1Data(
            int goal,
            int currentValue,
            int symbolId,
            int coinValue,
            int overlaySymbolsCount,
            OverlayInfo[] overlayInfo,
            int apparatusId)
        {
            // Assignment order does not matter; every field is readonly and is set only here.
            SymbolId = symbolId;
            CoinValue = coinValue;
            OverlaySymbolsCount = overlaySymbolsCount;
            OverlayInfo = overlayInfo;
            ApparatusId = apparatusId;
            Goal = goal;
            CurrentValue = currentValue;
        }
    }
}
