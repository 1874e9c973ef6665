/*
 * Declares the four piggy server calls and implements them as RPCs sent through a request
 * conveyor. Each method sends a PiggyCommonRequest stamped with the current session id to its own
 * fixed RPC address. It returns the conveyor's task, typed with that call's response type. The
 * getData call yields the piggy state and the purchase and close impressions return feature lists.
 * The tutorial impression's response is typed as object and is not exposed to callers.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Piggy.Common.Communication.Dto;

namespace BB.Features.Piggy.Common.Communication
{
    internal interface IPiggyApi
    {
        Task<GetPiggyDataResponseDto> GetPiggyDataAsync();
        Task SendTutorialImpressionAsync();
        Task<PiggyImpressionResponseDto> SendPurchaseImpressionAsync();
        Task<PiggyImpressionResponseDto> SendCloseImpressionAsync();
    }
        
    internal class PiggyApi : IPiggyApi
    {
        /// <summary>
        /// The addresses are static fields, so each is created once for the type, each with its own
        /// ServerCommunicator instance.
        /// </summary>
        private static readonly RpcAddress GetDataRpc 
            = new RpcAddress(new ServerCommunicator(), "piggy/getData");

        private static readonly RpcAddress TutorialImpressionRpc 
            = new RpcAddress(new ServerCommunicator(), "piggy/tutorialImpression");
        
        private static readonly RpcAddress PurchaseImpressionRpc 
            = new RpcAddress(new ServerCommunicator(), "piggy/afterPurchase");
        
        private static readonly RpcAddress CloseImpressionRpc 
            = new RpcAddress(new ServerCommunicator(), "piggy/close");

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public PiggyApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<GetPiggyDataResponseDto> GetPiggyDataAsync()
        {
            // The request is handed over as a delegate, so SessionId is read when the conveyor
            // invokes BuildRequest, not when this method runs.
            object BuildRequest() => new PiggyCommonRequest { sid = _serverSession.SessionId };
            return _requestConveyor.MakeRequestAsync<GetPiggyDataResponseDto>(GetDataRpc, BuildRequest);
        }

        public Task SendTutorialImpressionAsync()
        {
            object BuildRequest() => new PiggyCommonRequest { sid = _serverSession.SessionId };
            // Returned as a plain Task, so the object result is not passed on.
            return _requestConveyor.MakeRequestAsync<object>(TutorialImpressionRpc, BuildRequest);
        }
        
        public Task<PiggyImpressionResponseDto> SendPurchaseImpressionAsync()
        {
            object BuildRequest() => new PiggyCommonRequest { sid = _serverSession.SessionId };
            return _requestConveyor.MakeRequestAsync<PiggyImpressionResponseDto>(PurchaseImpressionRpc, BuildRequest);
        }
        
        public Task<PiggyImpressionResponseDto> SendCloseImpressionAsync()
        {
            object BuildRequest() => new PiggyCommonRequest { sid = _serverSession.SessionId };
            return _requestConveyor.MakeRequestAsync<PiggyImpressionResponseDto>(CloseImpressionRpc, BuildRequest);
        }
    }
}
