/*
 * Handles event models of the meta-challenge kind. It opens each one through the meta-challenge
 * command and marks the source as a deep link.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.MetaChallenge.Common;
using BB.Features.MetaChallenge.Common.Analytics;
using BB.Features.SpecialEvents.Infrastructure;

namespace BB.Features.SpecialEvents.Handlers
{
    internal class MetaChallengeEventHandler : ISpecialEventHandler
    {
        private readonly IOpenMetaChallengeCommand _openMetaChallengeCommand;

        public MetaChallengeEventHandler(IOpenMetaChallengeCommand openMetaChallengeCommand)
        {
            _openMetaChallengeCommand = openMetaChallengeCommand;
        }

        public bool CanOpen(SpecialEventModelBase eventModel)
        {
            // A pure type test; the converter creates this model only for the "elementary" type.
            return eventModel is MetaChallengeEventModel;
        }

        public Task OpenAsync(ControllerBase controller, IViewContext viewContext, SpecialEventModelBase eventModel, CancellationToken token)
        {
            // A direct cast, which throws InvalidCastException for any other model, so CanOpen
            // must approve the model first.
            var model = (MetaChallengeEventModel)eventModel;
            // Id and challenge type come straight from the model.
            return _openMetaChallengeCommand.ExecuteAsync(
                controller,
                model.Id,
                model.Type,
                OpenMetaChallengeSource.DeepLink,
                viewContext
            );
        }
    }
}
