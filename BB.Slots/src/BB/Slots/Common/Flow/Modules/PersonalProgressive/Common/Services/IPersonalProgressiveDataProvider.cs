/*
 * Exposes the personal progress level and whether it changed.
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services
{
	internal interface IPersonalProgressiveDataProvider
	{
		int PersonalProgressLevel { get; }
		bool IsProgressiveLevelChanged { get; }
	}
}
