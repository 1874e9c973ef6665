using BB.Assets;
using Monosyne.Actions.Interval;
using System;

namespace BB.Bingo.RoomModules.SecretKey.MiniGame.Views
{
    /// <summary>
    /// Анимированное представление мини-игры секретного ключа
    /// </summary>
    public interface ISecretKeyMiniGameAnimView : IContentView, IDisposable
    {
        /// <summary>
        /// Устанавливает выводимый текст
        /// </summary>
        void SetText(string text);
        
        /// <summary>
        /// Устанавливает иконку
        /// </summary>
        void SetRewardIcon(IContentView icon);

        /// <summary>
        /// Создает действие анимации выбора
        /// </summary>
        AbstractIntervalAction ToPick();

        /// <summary>
        /// Создает действие анимации проигрыша
        /// </summary>
        AbstractIntervalAction ToLost();
    }
}
