/*
 * Produces a requirements model synchronously, without arguments.
 */
using BB.App.Load.Models;

namespace BB.App.Load
{
    public interface IGetRequirementsCommand
    {
        RequirementsModel Execute();
    }
}
