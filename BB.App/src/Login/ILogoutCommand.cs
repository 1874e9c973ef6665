/*
 * Asynchronous logout with no arguments.
 */
using System.Threading.Tasks;

namespace BB.App.Login
{
    public interface ILogoutCommand
    {
        Task LogoutAsync();
    }
}
