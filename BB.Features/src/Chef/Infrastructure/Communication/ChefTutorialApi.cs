/*
 * Sends chef tutorial impressions to the server through the shared request conveyor. The body goes
 * to one static RPC address and carries the current session id, the chef id and the impression
 * text.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Communication;
using Core.Http;
using Newtonsoft.Json;

namespace BB.Features.Chef.Infrastructure.Communication
{
    /// <inheritdoc />
    internal class ChefTutorialApi : IChefTutorialApi
    {
        /// <summary>
        /// Relative URL of the impression endpoint on the server communicator; the request is
        /// placed in the body.
        /// </summary>
        private const string RelativeUrl = "chef/tutorialImpression";
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        /// <summary>
        /// Static, so every instance shares one address object and one ServerCommunicator.
        /// </summary>
        private static readonly RpcAddress TutorialImpressionRpc = new RpcAddress(
            new ServerCommunicator(),
            RelativeUrl,
            RequestPlacement.Body
        );


        /// <summary>
        /// Initializes a new instance of the <see cref="ChefTutorialApi" /> class.
        /// </summary>
        /// <param name="serverSession">A server session.</param>
        /// <param name="requestConveyor">A request conveyor.</param>
        public ChefTutorialApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        /// <inheritdoc />
        public Task<TutorialImpressionResponseDto> TutorialImpressionAsync(int chefId, string impression)
        {
            // A local function is passed as a factory, so the conveyor builds the request itself;
            // the session id is read at that moment, not when this method is called.
            TutorialImpressionRequest Request() =>
                new TutorialImpressionRequest
                {
                    sid = _serverSession.SessionId,
                    restaurantId = chefId,
                    impression = impression,
                };

            // CancellationToken.None: once started, this call cannot be cancelled by the caller.
            return _requestConveyor.MakeRequestAsync<TutorialImpressionResponseDto>(
                TutorialImpressionRpc,
                Request,
                new RequestExecutionParams(false),
                CancellationToken.None);
        }
    }
}
