using BB.Assets;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.SecretKey.Round
{
    /// <summary>
    /// Generic creation of a content view by object name. Failure is reported in the result.
    /// </summary>
    public interface ISecretKeyCardViewsAbstractFactory
    {
        /// <summary>
        /// Конечный абстрактный метод создания представления указанного типа в течение установленного времени
        /// </summary>
        /// <typeparam name="T">Тип представления</typeparam>
        /// <param name="objectName">Название обьекта представления</param>
        /// <param name="cancellationToken">Токен прерывания</param>
        /// <returns>Возвращает представление указанного типа или ошибка ее создания</returns>
        Task<OperationResult<T>> CreateAsync<T>(string objectName, CancellationToken cancellationToken) where T : IContentView;
    }
}
