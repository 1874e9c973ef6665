using BB.Assets;
using BB.Bingo.RoomModules.RoundStatus.Common.Models;
using System;

namespace BB.Bingo.RoomModules.RoundStatus.Round.Views
{
    /// <summary>
    /// Представление статуса комнаты.
    /// </summary>
    internal interface IRoundStatusView : IContentView, IDisposable
    {
        /// <summary>
        /// Устанавливает паттерн бинго.
        /// </summary>
        /// <param name="bingoLines">Количество линий бинго.</param>
        /// <param name="animated">Анимированно ли установить значение.</param>
        void SetBingoPattern(int bingoLines, bool animated = true);

        /// <summary>
        /// Устанавливает количество оставшихся бингов.
        /// </summary>
        /// <param name="bingosLeftCount">Кол-во оставшихся бингов.</param>
        void SetBingosLeft(int bingosLeftCount);

        /// <summary>
        /// Устанавливает тип большого выигрыша.
        /// </summary>
        /// <param name="bigWinType">Тип большого выигрыша.</param>
        void SetBigWinType(BigWinType bigWinType);

        /// <summary>
        /// Анимированно увеличивает шкалу до следующей отметки.
        /// </summary>
        void RiseBigWinProgress();

        /// <summary>
        /// Очищает данные.
        /// </summary>
        void Clear();
    }
}
