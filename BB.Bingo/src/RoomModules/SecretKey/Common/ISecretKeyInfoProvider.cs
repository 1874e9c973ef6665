using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.SecretKey.Common.Models;

namespace BB.Bingo.RoomModules.SecretKey.Common
{
    /// <summary>
    /// Secret key data: the pickable item sets for the normal, lost and won displays, plus the
    /// resource paths. A picked group index is saved and later claimed back.
    /// </summary>
    internal interface ISecretKeyInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        /// <summary>
        /// Информация о секретном ключе
        /// </summary>
        SecretKeyInfoModel InfoModel { get; }
        
        /// <summary>
        /// Массив данных о групповых предметах с их количеством
        /// </summary>
        SecretKeyPickableItemModel[] PickableItems { get; }
        
        /// <summary>
        /// Массив данных о групповых предметах с их количеством для показа на окончательном выборе в случае проигрыша
        /// </summary>
        SecretKeyPickableItemModel[] LostPickableItems { get; }
        
        /// <summary>
        /// Массив данных о групповых предметах с их количеством для показа на окончательном выборе в случае выигрыша
        /// </summary>
        SecretKeyPickableItemModel[] WonPickableItems { get; }
        
        /// <summary>
        /// Данные о ресурсах мини-игры secret key
        /// </summary>
        SecretKeyMiniGamePathsData MiniGamePaths { get; }
        
        /// <summary>
        /// Проверка на наличье групповых предметов для выбора
        /// </summary>
        bool HasAnyPickableItem { get; }

        /// <summary>
        /// Сохраняет индекс группы выбранного предмета
        /// </summary>
        /// <param name="index">Индекс группы.</param>
        void SavePickedItemGroupIndex(int index);
        
        /// <summary>
        /// Возвращает сохранённый индекс группы выбранного предмета.
        /// </summary>
        int ClaimPickedItemGroupIndex();
    }
}
