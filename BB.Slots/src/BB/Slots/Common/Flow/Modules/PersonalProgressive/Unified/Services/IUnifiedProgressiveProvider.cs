/*
 * Exposes the unified progressive and whether one is present.
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveProvider
	{
		bool HasProgressive { get; }
		IUnifiedProgressive Progressive { get; }
	}
}
