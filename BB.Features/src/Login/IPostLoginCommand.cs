/*
 * Asynchronous command run against a controller that completes as a plain Task with no result.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Login
{
    public interface IPostLoginCommand
    {
        Task ExecuteAsync(ControllerBase controller);
    }
}
