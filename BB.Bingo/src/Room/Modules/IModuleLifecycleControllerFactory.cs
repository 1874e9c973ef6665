using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Controllers;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules
{
    /// <summary>
    /// Creates the controller that runs a room module's lifecycle.
    /// </summary>
    internal interface IModuleLifecycleControllerFactory
    {
        /// <summary>
        /// Create a lifecycle controller instance.
        /// </summary>
        /// <param name="model">Module model to use for creation</param>
        /// <param name="canvas">Parent canvas node</param>
        /// <param name="viewContext">View context</param>
        /// <returns>Result of the operation</returns>
        Task<IOperationResult<ModuleControllerBase>> CreateAsync(ModuleModel model, ContainerNode canvas, IViewContext viewContext, CancellationToken token);
    }
}
