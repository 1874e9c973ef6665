/*
 * Sends the two collection pass server calls through the request conveyor: one applies a pass to a
 * collection item, and one marks the pass tutorial as shown. Both requests carry the current
 * session id.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using BB.Features.CollectionPass.Common.Communication.Dto;
using Core.Http;

namespace BB.Features.CollectionPass.Common.Communication.Api
{
    public class CollectionPassApi : ICollectionPassApi
    {
        /// <summary>
        /// The addresses are static, so each one's ServerCommunicator is shared by all instances.
        /// Both addresses use path request placement.
        /// </summary>
        private static readonly RpcAddress ApplyPassRpc =
            new RpcAddress(new ServerCommunicator(), "collections/applyCollectionPass", RequestPlacement.Path);

        private static readonly RpcAddress TutorialIsShownRpc =
            new RpcAddress(new ServerCommunicator(), "collections/collectionPassTutorial", RequestPlacement.Path);

        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;

        public CollectionPassApi(
            IRequestConveyor requestConveyor,
            ServerSession serverSession)
        {
            _requestConveyor = requestConveyor;
            _serverSession = serverSession;
        }

        public Task<CollectionPassDataResponseDto> ProcessGetCollectionPassResponseAsync(int collectionItemId)
        {
            return _requestConveyor.MakeRequestAsync<CollectionPassDataResponseDto>(
                ApplyPassRpc,
                () => new CollectionPassApplyPassRequestDto
                {
                    collectionId = collectionItemId,
                    sid = _serverSession.SessionId
                }, new RequestExecutionParams()
            );
        }

        public Task ProcessTutorialShownStatusAsync()
        {
            return _requestConveyor.MakeRequestSafeAsync<object>(
                TutorialIsShownRpc,
                () => new AuthenticatedRequest { sid = _serverSession.SessionId }
                , new RequestExecutionParams()
            );
        }
    }
}
