using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Commands
{
    /// <summary>
    /// A command that runs on behalf of a controller, e.g. the follow-up work a feature hands back
    /// when it closes.
    /// </summary>
    public interface IControllerCommand
    {
        Task ExecuteAsync(ControllerBase controller);
    }
}
