/*
 * DTO-level calls for one hidden objects game, each keyed by hiddenObjectsId. They fetch and close
 * the saga, start and finish a level round, and buy event symbols or hints. Closing the saga and
 * both purchases return the same SaveUpResponseDto type, while the round calls take a levelNumber.
 */
using BB.Features.HiddenObjects.Common.Communication.Dtos;
using BB.Features.SaveUpGame.Common.Dto;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.HiddenObjects.Common.Communication
{
	internal interface IHiddenObjectsApi
	{
		Task<SagaResponseDto> GetSagaAsync(int hiddenObjectsId, CancellationToken token);

		Task<SaveUpResponseDto> CloseSagaAsync(int hiddenObjectsId, CancellationToken token);

		Task<LevelRoundResponseDto> StartLevelRoundAsync(int hiddenObjectsId, int levelNumber, CancellationToken token);

		Task<FinishLevelRoundResponseDto> FinishLevelRoundAsync(int hiddenObjectsId, int levelNumber, ClickDto[] clicks, LevelRoundTimeDto roundTime, int[] notDisplayedItems, CancellationToken token);

		Task<SaveUpResponseDto> BuyEventSymbolsAsync(int hiddenObjectsId, CancellationToken token);

		Task<SaveUpResponseDto> BuyHintsAsync(int hiddenObjectsId, CancellationToken token);
	}
}
