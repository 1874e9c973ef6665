/*
 * Logs out asynchronously for one login type.
 */
using System.Threading.Tasks;

namespace BB.App.Login
{
    public interface ILogoutApi
    {
        Task LogoutAsync();
    }
}
