/*
 * Sends one server call, "cityStars/impressionFtue", through the request conveyor. The request
 * body holds only the current session id, and the returned task is the conveyor's own task, with
 * its object result discarded.
 */
using BB.Features.Communication;
using BB.Features.Stars.Communication.Dto;
using ApiCommunication.API.Infra.Conveyor;
using System.Threading.Tasks;
using ApiCommunication.Network;
using Core.Http;

namespace BB.Features.Stars.Communication
{
    internal class StarsApi : IStarsApi
    {
        /// <summary>
        /// Static, so all StarsApi instances share one address and one ServerCommunicator.
        /// </summary>
        private static readonly RpcAddress ImpressionFtueRpc = new RpcAddress(new ServerCommunicator(), "cityStars/impressionFtue");

        private readonly IRequestConveyor _conveyor;
        private readonly ServerSession _session;

        public StarsApi(IRequestConveyor conveyor, ServerSession session)
        {
            _conveyor = conveyor;
            _session = session;
        }

        public Task FirstTimeUserExperienceImpressionAsync()
        {
            // The body is built inside a factory lambda, so the session id is read when the
            // conveyor builds the request rather than when this method is called.
            return _conveyor.MakeRequestAsync<object>(
                    ImpressionFtueRpc,
                    () => new FirstTimeUserExperienceImpressionRequest
                    {
                        sid = _session.SessionId
                    },
                    new RequestExecutionParams(false));
        }
    }
}
