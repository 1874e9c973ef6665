/*
 * Gives current and previous progressive data per apparatus id and bet index, plus whether the
 * counter decreased.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveDataProvider
	{
		UnifiedProgressiveData GetCurrentData(int apparatusId, int betIndex);
		UnifiedProgressiveData GetPreviousData(int apparatusId, int betIndex);
		bool IsCounterDecreased { get; }
	}
}
