/*
 * Looks up level information by a long id.
 */
using BB.Features.User.Models;

namespace BB.Features.User.Inventory.Levels
{
    public interface ILevelInfoRepository
    {
        #region Public Methods

        LevelInfoModel Get(long id);

        #endregion
    }
}
