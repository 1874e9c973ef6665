/*
 * Runs one duel as a child controller inside its own container scope. It opens a scope named
 * DuelScope, filled by UpdateScope, and creates PvpDuelController under the parent. The controller
 * uses the popup's duel placeholder, a child view context, the scoped container and the parent's
 * stop token. The controller's result is returned as the command result.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Pvp.Composition;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Views;
using BB.Utils;
using Core;
using Ioc;

namespace BB.Features.Pvp.Duel.Commands
{
    internal class PvpExecuteDuelCommand : IPvpExecuteDuelCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPvpModulesList _modulesList;
        private readonly IContainer _container;

        public PvpExecuteDuelCommand(IContainer container, IPvpModulesList modulesList, ICreateControllerCommand createControllerCommand)
        {
            _container = container;
            _modulesList = modulesList;
            _createControllerCommand = createControllerCommand;
        }

        public async Task<IOperationResult<PvpDuelResult>> ExecuteAsync(ControllerBase parentController, IPvpPopupView minigameView)
        {
            // The scope is disposed only after the awaited controller result arrives, so scoped
            // services live for the whole duel.
            using (var scopeContainer = _container.OpenScope(PvpConstants.DuelScope, UpdateScope))
            {
                // The await must stay inside the using; returning the task without awaiting would
                // dispose the scope while the duel is still running.
                return await _createControllerCommand.CreateAndAddControllerAsync<PvpDuelController, PvpDuelController.Parameters, PvpDuelResult>(
                    parentController,
                    new PvpDuelController.Parameters(minigameView),
                    null,
                    null,
                    parentController.ViewContext.CreateChild(),
                    minigameView.Duel,
                    scopeContainer,
                    parentController.StopToken);
            }
        }

        /// <summary>
        /// Registers the duel composition module first and then each module in list order into the
        /// new scope's builder.
        /// </summary>
        private void UpdateScope(ContainerBuilder builder)
        {
            new PvpDuelCompositionModule().Load(builder);
            _modulesList.Modules.ForEach(m => m.Load(builder));
        }
    }
}
