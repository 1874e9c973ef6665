/*
 * Creates a save-up controller of a concrete type fixed by the generic argument. The data and the
 * open source are wrapped into a parameters object, which is handed to the controller-creation
 * command. The command's operation result is returned as is. The same parameters object is what
 * SaveUpControllerBase exposes as Parameters.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.SaveUpGame
{
    public class SaveUpControllerFactory<TSaveUpController> : ISaveUpControllerFactory
        where TSaveUpController : SaveUpControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public SaveUpControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        /// <summary>
        /// The cancellation token and view context pass straight through to the creation command.
        /// The other arguments are passed as null.
        /// </summary>
        public async Task<IOperationResult<ControllerWithResultBase<SaveUpControllerResult>>> CreateAsync(SaveUpData data, SaveUpGameSource source,
            IViewContext viewContext, CancellationToken cancellationToken)
        {
            return await _createControllerCommand.CreateControllerAsync<TSaveUpController, SaveUpControllerParameters>(
                new SaveUpControllerParameters(data, source), null, viewContext, null, null, cancellationToken);
        }
    }

    public class SaveUpControllerParameters
    {
        public readonly SaveUpData       Data;
        public readonly SaveUpGameSource Source;

        public SaveUpControllerParameters(SaveUpData data, SaveUpGameSource source)
        {
            Data    = data;
            Source  = source;
        }
    }

    /// <summary>
    /// Carries only an integer id, which is set once and read-only.
    /// </summary>
    public class SaveUpData
    {
        public readonly int Id;

        public SaveUpData(int id)
        {
            Id = id;
        }
    }
}
