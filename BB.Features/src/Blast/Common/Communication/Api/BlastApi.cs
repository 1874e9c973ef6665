/*
 * Wraps four Blast server calls: get data, pick cell, close and tutorial impression. Each method
 * passes the request conveyor a static RpcAddress, a lambda that builds the request DTO, and
 * default RequestExecutionParams. It returns the conveyor's typed response task without handling
 * errors itself.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Blast.Common.Communication.Dto;
using BB.Features.Communication;
using Core.Http;

namespace BB.Features.Blast.Common.Communication.Api
{
    internal class BlastApi : IBlastApi
    {
        /// <summary>
        /// The addresses are static, so every BlastApi instance shares them; each address has its
        /// own ServerCommunicator and puts the request in the body.
        /// </summary>
        private static readonly RpcAddress GetDataRpc = new RpcAddress(
            new ServerCommunicator(),
            "blast/getData",
            RequestPlacement.InBody
        );

        private static readonly RpcAddress PickCellRpc = new RpcAddress(
            new ServerCommunicator(),
            "blast/pickCell",
            RequestPlacement.InBody
        );

        private static readonly RpcAddress CloseRpc = new RpcAddress(
            new ServerCommunicator(),
            "blast/close",
            RequestPlacement.InBody
        );

        private static readonly RpcAddress TutorialImpressionRpc = new RpcAddress(
            new ServerCommunicator(),
            "blast/tutorialImpression",
            RequestPlacement.InBody
        );

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;


        public BlastApi(
            ServerSession serverSession,
            IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }


        public Task<BlastTutorialImpressionResponseDto> SendTutorialImpressionAsync(int blastId, bool wasSkipped)
        {
            // The DTO is built inside a lambda, so the session id is read whenever the conveyor
            // invokes it, not when this method is called.
            return _requestConveyor.MakeRequestAsync<BlastTutorialImpressionResponseDto>(
                TutorialImpressionRpc,
                () => new BlastTutorialImpressionRequestDto
                {
                    sid = _serverSession.SessionId,
                    blast_id = blastId,
                    skipped = wasSkipped
                },
                new RequestExecutionParams());
        }

        public Task<BlastGetDataResponseDto> GetDataAsync(int blastId)
        {
            return _requestConveyor.MakeRequestAsync<BlastGetDataResponseDto>(
                GetDataRpc,
                () => new BlastGetDataRequestDto
                {
                    sid = _serverSession.SessionId,
                    blast_id = blastId,
                },
                new RequestExecutionParams());
        }

        /// <summary>
        /// cellIndex is passed through unchecked, so the server judges whether the index is valid.
        /// </summary>
        public Task<BlastPickCellResponseDto> PickCellAsync(int blastId, int cellIndex)
        {
            return _requestConveyor.MakeRequestAsync<BlastPickCellResponseDto>(
                PickCellRpc,
                () => new BlastPickCellRequestDto
                {
                    sid = _serverSession.SessionId,
                    blast_id = blastId,
                    cell_index = cellIndex
                },
                new RequestExecutionParams());
        }

        /// <summary>
        /// The close request carries only the session and game id.
        /// </summary>
        public Task<BlastCloseResponseDto> ProcessCloseGameAsync(int blastId)
        {
            return _requestConveyor.MakeRequestAsync<BlastCloseResponseDto>(
                CloseRpc,
                () => new BlastCloseRequestDto
                {
                    sid = _serverSession.SessionId,
                    blast_id = blastId
                },
                new RequestExecutionParams());
        }
    }
}
