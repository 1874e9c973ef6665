using BB.Assets;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Pick;
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.SecretKey.MiniGame.Views
{
    /// <summary>
    /// Pick view for the secret key mini-game. PickItem also hides and removes the items that were
    /// not picked, and GetItemGroupById maps a view id to its item group.
    /// </summary>
    internal interface ISecretKeyMiniGameView : IPickMiniGameView, IWarningTimerView
    {
        /// <summary>
        /// Представляет временную анимацию выбора конкретного предмета. Включает скрытие не выбранных предметов и их удаление
        /// </summary>
        AbstractAction PickItem(ItemSelection item, ISecretKeyMiniGameAnimView animView, ISecretKeyMiniGameInternalView internalView);

        /// <summary>
        /// Показывает предмет без анимации выбора.
        /// </summary>
        /// <param name="item">Предмет.</param>
        AbstractAction ShowUnpickedItem(ItemSelection item, ISecretKeyMiniGameAnimView animView);
        
        /// <summary>
        /// Возвращает группу предмета из конкретного представления по его id
        /// </summary>
        int GetItemGroupById(string id);
    }
}
