/*
 * Logs in asynchronously with a login token.
 */
using System.Threading.Tasks;

namespace BB.Features.UserService.Login.Command
{
    public interface ILoginCommand
    {
        #region Public Methods

        Task LoginAsync(string loginToken);

        #endregion
    }
}
