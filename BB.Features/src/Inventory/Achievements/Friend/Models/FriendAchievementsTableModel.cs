/*
 * Grid model over friend achievement view models with a fixed row and column count. DataInternal
 * returns the item at an index. A click at an index is forwarded to the open/close handler
 * together with this model, the full item list and the clicked item.
 */
using Monosyne.MVC;
using BB.Features.Infra;
using BB.Features.Inventory.Achievements.Models;

namespace BB.Features.Inventory.Achievements.Friend.Models
{
    public class FriendAchievementsTableModel : TableModel<FriendAchievementViewModel>,
        IAchievementClickHandler
    {
        private readonly IAchievementOpenCloseHandler _achievementOpenCloseHandler;

        public FriendAchievementsTableModel(int rowsCount,
            int columnsCount,
            FriendAchievementViewModel[] viewModels,
            IAchievementOpenCloseHandler achievementOpenCloseHandler) :
            base(rowsCount, columnsCount, viewModels)
        {
            _achievementOpenCloseHandler = achievementOpenCloseHandler;
        }

        protected override object DataInternal(Index index)
        {
            return GetItem(index);
        }

        #region Implementation of IAchievementClickHandler

        public void Handle(Index index)
        {
            _achievementOpenCloseHandler.Handle(this, Items, GetItem(index));
        }

        #endregion
    }
}
