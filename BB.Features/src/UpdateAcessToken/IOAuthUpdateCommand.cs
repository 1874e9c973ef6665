/*
 * Runs an OAuth update with an access token and returns the OAuthUpdateResponse inside an
 * operation result.
 */
using BB.Features.Communication.User.Model;
using Core;
using System.Threading.Tasks;

namespace BB.Features.UpdateAcessToken
{
    public interface IOAuthUpdateCommand
    {
        #region Public Methods

        Task<OperationResult<OAuthUpdateResponse>> ExecuteAsync(string acessToken);

        #endregion
    }
}
