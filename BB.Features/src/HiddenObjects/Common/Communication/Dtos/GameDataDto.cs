namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Game state shared by the saga, round and finish replies. Unlike the other DTOs, this one is
    /// public.
    /// </summary>
    public class GameDataDto
    {
        /// <summary>
        /// Идентификатор игры.
        /// </summary>
        public int gameId;

        /// <summary>
        /// Идентификатор стиля.
        /// </summary>
        public int themeId;

        /// <summary>
        /// Начальное значение баланса монет.
        /// </summary>
        public int initialSymbolsBalance;

        /// <summary>
        /// Начальное значение баланса подсказок.
        /// </summary>
        public int initialHintsBalance;

        /// <summary>
        /// Цена текущего открытого уровня.
        /// </summary>
        public int activeLevelPrice;

        /// <summary>
        /// Можно ли играть в данный момент.
        /// </summary>
        public bool isLevelAvailable;
        
        /// <summary>
        /// Unix-таймстамп, после этого таймстампа фича будет закрыта.
        /// </summary>
        public long? expirationTime;
    }
}
