/*
 * Login contract shared by the REST client and its serializing and scheduling wrappers.
 */
using System.Threading.Tasks;

namespace OneConnect
{
    public interface IOneConnect
    {
        Task<OneConnectId> Authenticate();
        Task<OneConnectId> OpenCustomPage(string pageId, string payload);
        Task Logout();
    }
}
