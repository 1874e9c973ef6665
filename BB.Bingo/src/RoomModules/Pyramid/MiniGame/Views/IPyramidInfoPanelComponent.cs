
namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    /// <summary>
    /// Info panel states: default, approaching the prize, win and advance. The setters are
    /// synchronous, and each call replaces the state set by the previous one.
    /// </summary>
    internal interface IPyramidInfoPanelComponent
    {
        /// <summary>
        /// Переводит в обычное состояние.
        /// </summary>
        void SetStateDefault();

        /// <summary>
        /// Переводит в состояние приближения к призу.
        /// </summary>
        void SetStateLookUp();

        /// <summary>
        /// Переводит в состояние победы.
        /// </summary>
        void SetStateWin();

        /// <summary>
        /// Переводит в состояние продвижения по уровню.
        /// </summary>
        void SetStateAdvance();
    }
}
