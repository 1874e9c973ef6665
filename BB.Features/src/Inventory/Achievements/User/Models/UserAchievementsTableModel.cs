/*
 * Table of the player's achievement view models. A click at an index is passed to the open/close
 * handler together with this table and all of its items.
 */
using Monosyne.MVC;
using BB.Features.Inventory.Achievements.Models;
using BB.Features.Infra;

namespace BB.Features.Inventory.Achievements.User.Models
{
    public class UserAchievementsTableModel : TableModel<UserAchievementViewModel>, IAchievementClickHandler
    {
        private readonly IAchievementOpenCloseHandler _openCloseHandler;
        public UserAchievementsTableModel(int rowsCount, int columnsCount, UserAchievementViewModel[] viewModels, IAchievementOpenCloseHandler openCloseHandler)
            : base(rowsCount, columnsCount, viewModels)
        {
            _openCloseHandler = openCloseHandler;
        }

        public void Handle(Index index)
        {
            // The handler receives the whole Items array along with the clicked item.
            _openCloseHandler.Handle(this, Items, GetItem(index));
        }
    }
}
