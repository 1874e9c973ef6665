/*
 * Updates level information from a CheckUpdatesResponse.
 */
using BB.Features.Communication.User.Model;

namespace BB.Features.User.Inventory.Levels
{
    public interface ILevelInfoUpdateFacade
    {
        #region Public Methods

        void Update(CheckUpdatesResponse checkUpdate);

        #endregion
    }
}
