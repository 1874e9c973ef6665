/*
 * Sends the hidden-objects feature's six server calls through a request conveyor, each to its own
 * fixed RPC address. The request body is not built up front: each call hands the conveyor a
 * factory lambda that creates the DTO when invoked. Every body carries the hidden-objects id and
 * the session id, read from ServerSession when the lambda runs. Level calls add their own fields
 * through a populate callback. All calls pass RequestExecutionParams(false) and the caller's
 * token, and return the conveyor's typed response task unchanged.
 */
#nullable enable

using ApiCommunication.API.Infra.Conveyor;
using BB.Features.Communication;
using BB.Features.SaveUpGame.Common.Dto;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.HiddenObjects.Common.Communication.Dtos;

namespace BB.Features.HiddenObjects.Common.Communication
{
	internal class HiddenObjectsApi : IHiddenObjectsApi
	{
		/// <summary>
		/// Static, so all instances share these addresses; each address is built with its own
		/// ServerCommunicator instance.
		/// </summary>
		private static readonly RpcAddress GetSagaRpc				= new RpcAddress(new ServerCommunicator(), "hiddenObjects/getSaga");
		private static readonly RpcAddress CloseSagaRpc				= new RpcAddress(new ServerCommunicator(), "hiddenObjects/closeSaga");
		private static readonly RpcAddress StartLevelRoundRpc		= new RpcAddress(new ServerCommunicator(), "hiddenObjects/startLevelRound");
		private static readonly RpcAddress FinishLevelRoundRpc		= new RpcAddress(new ServerCommunicator(), "hiddenObjects/finishLevelRound");
		private static readonly RpcAddress BuyEventSymbolsRpc		= new RpcAddress(new ServerCommunicator(), "hiddenObjects/buyEventSymbols");
		private static readonly RpcAddress BuyHintsRpc				= new RpcAddress(new ServerCommunicator(), "hiddenObjects/buyHints");

		private readonly ServerSession _serverSession;
		private readonly IRequestConveyor _requestConveyor;

		public HiddenObjectsApi(ServerSession serverSession, IRequestConveyor requestConveyor)
		{
			_serverSession		= serverSession;
			_requestConveyor	= requestConveyor;
		}

		public Task<SagaResponseDto> GetSagaAsync(int hiddenObjectsId, CancellationToken token)
		{
			return _requestConveyor.MakeRequestAsync<SagaResponseDto>(GetSagaRpc, () => CreateDto<HiddenObjectsRequestDto>(hiddenObjectsId), new RequestExecutionParams(false), token);
		}

		public Task<SaveUpResponseDto> CloseSagaAsync(int hiddenObjectsId, CancellationToken token)
		{
			return _requestConveyor.MakeRequestAsync<SaveUpResponseDto>(CloseSagaRpc, () => CreateDto<HiddenObjectsRequestDto>(hiddenObjectsId), new RequestExecutionParams(false), token);
		}

		public Task<LevelRoundResponseDto> StartLevelRoundAsync(int hiddenObjectsId, int levelNumber, CancellationToken token)
		{
			// The populate callback adds levelNumber after the base fields have been set.
			return _requestConveyor.MakeRequestAsync<LevelRoundResponseDto>(StartLevelRoundRpc, () => CreateDto<LevelRoundRequestDto>(hiddenObjectsId, dto => dto.levelNumber = levelNumber), new RequestExecutionParams(false), token);
		}

		public Task<FinishLevelRoundResponseDto> FinishLevelRoundAsync(
			int hiddenObjectsId,
			int levelNumber,
			ClickDto[] clicks,
			LevelRoundTimeDto roundTime,
			int[] notDisplayedItems,
			CancellationToken token)
		{
			// All four extra fields are copied by reference into the DTO inside the lambda; the
			// arrays passed in are not copied.
			return _requestConveyor.MakeRequestAsync<FinishLevelRoundResponseDto>(FinishLevelRoundRpc, () => CreateDto<FinishLevelRoundRequestDto>(
				hiddenObjectsId,
				dto =>
				{
					dto.levelNumber				= levelNumber;
					dto.clicks					= clicks;
					dto.roundTime				= roundTime;
					dto.notDisplayedItems		= notDisplayedItems;
				}
			), new RequestExecutionParams(false), token);
		}

		public Task<SaveUpResponseDto> BuyEventSymbolsAsync(int hiddenObjectsId, CancellationToken token)
		{
			return _requestConveyor.MakeRequestAsync<SaveUpResponseDto>(BuyEventSymbolsRpc, () => CreateDto<HiddenObjectsRequestDto>(hiddenObjectsId), new RequestExecutionParams(false), token);
		}

		public Task<SaveUpResponseDto> BuyHintsAsync(int hiddenObjectsId, CancellationToken token)
		{
			return _requestConveyor.MakeRequestAsync<SaveUpResponseDto>(BuyHintsRpc, () => CreateDto<HiddenObjectsRequestDto>(hiddenObjectsId), new RequestExecutionParams(false), token);
		}

		/// <summary>
		/// The new() constraint lets one helper construct any request type derived from
		/// HiddenObjectsRequestDto. The base fields are set first and populateAction runs
		/// afterwards, so a callback could overwrite them. When populateAction is null, only the id
		/// and session id are filled.
		/// </summary>
		private TDto CreateDto<TDto>(int hiddenObjectsId, System.Action<TDto>? populateAction = null)
			where TDto : HiddenObjectsRequestDto, new()
		{
			var dto = new TDto
			{
				hiddenObjectsId = hiddenObjectsId,
				sid = _serverSession.SessionId
			};
			populateAction?.Invoke(dto);
			return dto;
		}
	}
}
