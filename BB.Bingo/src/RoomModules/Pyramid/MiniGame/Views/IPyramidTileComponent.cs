using BB.Assets;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    /// <summary>
    /// One pyramid tile. Its reward can be plain content with text, a promo flag, or credits
    /// together with a flag. GetStateWin returns an action for the caller to run instead of playing
    /// it. The golden highlight is switched on and off explicitly, in pairs.
    /// </summary>
    internal interface IPyramidTileComponent
    {
        /// <summary>
        /// Объект старта анимации полета вознаграждения.
        /// </summary>
        AbstractNode FlyOrigin { get; }

        /// <summary>
        /// Переводит в состояние стрелки.
        /// </summary>
        void SetStateArrow();

        /// <summary>
        /// Переводит в состояние победы.
        /// </summary>
        AbstractAction GetStateWin();

        /// <summary>
        /// Устанавливает число значения вознаграждения.
        /// </summary>
        /// <param name="amount">Количество поинтов.</param>
        void SetRewardValue(long amount);

        /// <summary>
        /// Устанавливает вознаграждение.
        /// </summary>
        /// <param name="view">Представление вознаграждения.</param>
        /// <param name="text">Текст описания.</param>
        void SetReward(IContentView view, string text);

        /// <summary>
        /// Устанавливает вознаграждение в виде флага.
        /// </summary>
        /// <param name="promoView">Представление флага-вознаграждения.</param>
        void SetPromoReward(IContentView promoView);

        /// <summary>
        /// Устанавливает вознаграждение в виде кредитов или флага.
        /// </summary>
        /// <param name="creditsView">Представление кредитов-вознаграждения</param>
        /// <param name="text">Текст описания.</param>
        /// <param name="promoView">Представление флага-вознаграждения.</param>
        void SetPromoReward(IContentView creditsView, string text, IContentView promoView);

        /// <summary>
        /// Устанавливает состояние активной плитки.
        /// </summary>
        void SetActiveBack();

        /// <summary>
        /// Устанавливает состояние не активной плитки.
        /// </summary>
        void SetDisabledBack();

        /// <summary>
        /// Включить анимацию золотистой плитки.
        /// </summary>
        void HighlightGoldenTile();

        /// <summary>
        /// Отключить анимацию золотистой плитки.
        /// </summary>
        void UnHighlightGoldenTile();

        /// <summary>
        /// Анимированно выключает выделение плитки.
        /// </summary>
        /// <param name="durationMs">Длительность анимации.</param>
        Task HighlightSelectorAsync(int durationMs);

        /// <summary>
        /// Анимированно показывает стрелку.
        /// </summary>
        Task HighlightArrowAsync();
    }
}
