using BB.Assets;
using System;

namespace BB.Bingo.RoomModules.SecretKey.MiniGame.Views
{
    /// <summary>
    /// Представление внутреннего слоя мини-игры секретного ключа
    /// </summary>
    internal partial interface ISecretKeyMiniGameInternalView : IContentView, IDisposable
    {
        /// <summary>
        /// Запускает анимацию, показывая внутренний слой
        /// </summary>
        void Show();
    }
}
