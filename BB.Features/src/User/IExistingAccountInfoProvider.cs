/*
 * Reports which linked account kinds exist: Facebook, OneConnect and Apple.
 */
namespace BB.Features.User
{
    public interface IExistingAccountInfoProvider
    {
        #region Public Properties

        bool HasFacebookAccount { get; }

        bool HasOneConnectAccount { get; }

        bool HasAppleAccount { get; }

        #endregion
    }
}
