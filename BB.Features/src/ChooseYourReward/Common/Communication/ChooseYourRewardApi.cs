/*
 * Sends the two choose-your-reward RPCs through the request conveyor: one selects an option and
 * one fetches the response to an earlier select. Both use the same request shape of session id,
 * uuid and option id, and both go to the front placement. Neither is cancelled on reconnect. The
 * RPC addresses are static, so every instance shares them.
 */
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.ChooseYourReward.Common.Communication.Dto;
using BB.Features.Communication;
using Core.Http;
using System.Threading.Tasks;
using ApiCommunication.Network;

namespace BB.Features.ChooseYourReward.Common.Communication
{
    internal class ChooseYourRewardApi : IChooseYouRewardApi
    {
        private static readonly RpcAddress SelectRpc = new RpcAddress(new ServerCommunicator(), "chooseYourReward/select", RequestPlacement.Front);
        private static readonly RpcAddress GetSelectResponseRpc = new RpcAddress(new ServerCommunicator(), "chooseYourReward/getSelectResponse", RequestPlacement.Front);

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public ChooseYourRewardApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<ChooseYourRewardSelectResponseDto> SelectAsync(string uuid, int optionId)
        {
            // The DTO is built by a local function that the conveyor invokes, so the session id is
            // read at that moment rather than when SelectAsync is called.
            object BuildDto()
            {
                return new ChooseYourRewardSelectRequestDto
                {
                    sid = _serverSession.SessionId,
                    uuid = uuid,
                    setOptionId = optionId
                };
            }

            return _requestConveyor.MakeRequestAsync<ChooseYourRewardSelectResponseDto>(SelectRpc, BuildDto, new RequestExecutionParams(cancelOnReconnect: false));
        }

        /// <summary>
        /// Asks for the outcome of an earlier select with the same uuid and option id. The DTO type
        /// is the same and it carries the session id as well.
        /// </summary>
        public Task<ChooseYourRewardSelectResponseDto> GetSelectResponseAsync(string uuid, int optionId)
        {
            object BuildDto()
            {
                return new ChooseYourRewardSelectRequestDto
                {
                    sid = _serverSession.SessionId,
                    uuid = uuid,
                    setOptionId = optionId
                };
            }

            // This uses the same builder pattern and execution params as SelectAsync; only the RPC
            // address is different.
            return _requestConveyor.MakeRequestAsync<ChooseYourRewardSelectResponseDto>(GetSelectResponseRpc, BuildDto, new RequestExecutionParams(cancelOnReconnect: false));
        }
    }
}
