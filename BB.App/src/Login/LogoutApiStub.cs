/*
 * Logout API whose logout completes at once and does nothing.
 */
using System.Threading.Tasks;

namespace BB.App.Login
{
    public class LogoutApiStub : ILogoutApi
    {
        public Task LogoutAsync()
        {
            return Task.CompletedTask;
        }
    }
}
