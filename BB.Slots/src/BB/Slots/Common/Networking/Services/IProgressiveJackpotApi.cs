using System;
using BB.Slots.Common.Networking.Models;

namespace BB.Slots.Common.Networking.Services
{
    /// <summary>
    /// Валидация данных МПО от сервера и передача этих данных в соответсвующие обработчики.
    /// </summary>
    public interface IProgressiveJackpotApi
	{
        /// <summary>
        /// Принят новый обьект с данными МПО.
        /// Данные были проверенны и готовы к использованию.
        /// </summary>
        /// <remarks>гарантируется, что событие всегда будет вываливаться в мейн-тред</remarks>
        event Action<ProgressiveJackpotNotifyDataModel> NotificationReceived;

        /// <summary>
        /// Принят новый обьект с данными МПО.
        /// Данные были проверенны и готовы к использованию.
        /// </summary>
        /// <remarks>гарантируется, что событие всегда будет вываливаться в мейн-тред</remarks>
        event Action<ProgressiveJackpotUpdateDataModel> UpdateReceived;

        /// <summary>
        /// Начинаем проверку и вызов обработчиков.
        /// </summary>
        void SubscribeOnMessages();

        /// <summary>
        /// Отписаться от проверки и вызовов.
        /// </summary>
        void UnsubscribeFromMessages();
    }
}
