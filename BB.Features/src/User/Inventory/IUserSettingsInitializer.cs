/*
 * Sets up user settings from an authentication AccountDto.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.User.Inventory
{
    public interface IUserSettingsInitializer
    {
        #region Public Methods

        void Initialize(AccountDto account);
        #endregion
    }
}
