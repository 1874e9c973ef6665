/*
 * Handles PvP event models by opening the PvP command with the event id and a deep-link source.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Pvp.Common;
using BB.Features.Pvp.Commands;
using BB.Features.SpecialEvents.Infrastructure;

namespace BB.Features.SpecialEvents.Handlers
{
    internal class PvpEventHandler : ISpecialEventHandler
    {
        private readonly IOpenPvpCommand _openPvpCommand;

        public PvpEventHandler(IOpenPvpCommand openPvpCommand)
        {
            _openPvpCommand = openPvpCommand;
        }

        public bool CanOpen(SpecialEventModelBase eventModel)
        {
            // A type test that pairs with the cast in OpenAsync.
            return eventModel is PvpEventModel;
        }

        public Task OpenAsync(ControllerBase controller, IViewContext viewContext, SpecialEventModelBase eventModel, CancellationToken token)
        {
            var model = (PvpEventModel) eventModel;
            // The id is wrapped in PvpData, and the cancellation token is forwarded to the
            // command.
            return _openPvpCommand.ExecuteAsync(controller, new PvpData(model.Id), PvpOpenSource.DeepLink, viewContext, token);
        }
    }
}
