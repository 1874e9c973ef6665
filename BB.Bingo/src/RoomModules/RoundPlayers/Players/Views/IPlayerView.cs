using BB.Assets;
using BB.Features.User.Avatar.Views;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    /// <summary>
    /// Представление игрока.
    /// </summary>
    internal interface IPlayerView : IContentView, IDisposable
    {
        /// <summary>
        /// Размер видимой области.
        /// </summary>
        Size FrameSize { get; }

        /// <summary>
        /// Устанавливает имя.
        /// </summary>
        /// <param name="name">Имя.</param>
        void SetName(string name);

        /// <summary>
        /// Устанавливает данные победителя.
        /// </summary>
        /// <param name="place">Место.</param>
        /// <param name="creditsWon">Выигранные кредиты.</param>
        void SetWinnerPlace(int place, int creditsWon);

        /// <summary>
        /// Устанавливает флаг.
        /// </summary>
        void SetFlag(AbstractNode flag);

        /// <summary>
        /// Устанавливает представление аватара.
        /// </summary>
        /// <param name="avatarView">Модуль представления аватара.</param>
        void SetAvatarView(IUserAvatarView avatarView);

        /// <summary>
        /// Запускает анимацию появления победителя.
        /// </summary>
        void ShowWinnerAnimation();

        /// <summary>
        /// Устанавливает значек.
        /// </summary>
        /// <param name="badge">Представление значка.</param>
        void SetBadge(IBadgeView badge);

        /// <summary>
        /// Устанавливает значек из пути.
        /// </summary>
        /// <param name="badgePath">Путь к значку.</param>
        void SetBadgePath(string badgePath);
    }
}
