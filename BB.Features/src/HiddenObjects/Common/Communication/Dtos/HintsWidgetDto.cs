namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Thresholds for the hint-purchase widget. They are copied unchanged into HintsWidgetModel.
    /// </summary>
    internal class HintsWidgetDto
    {
        /// <summary>
        /// Нижний порог для необходимого количества подсказок, если баланс игрока ниже этого значения, виджет отображается.
        /// </summary>
        public int balanceBottomThreshold;
    
        /// <summary>
        /// Нижний порог для необходимого количества подсказок, если баланс игрока ниже значения и выше balanceBottomThreshold, показывается тизер виджета, после таймаута teaserDelayMs. Игнорируется если &lt; 0.
        /// </summary>
        public int? teaserBottomThreshold;

        /// <summary>
        /// Задержка показа тизеров в мс. Если после её истечения баланс игрока остается в противоречии с правилом teaserBottomThreshold, то тизер скрывается.
        /// </summary>
        public int teaserDelayMs;
    }
}
