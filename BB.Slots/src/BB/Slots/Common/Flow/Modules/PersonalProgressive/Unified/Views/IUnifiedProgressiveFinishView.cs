/*
 * Finish widget whose animation can be switched on or off.
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
	internal interface IUnifiedProgressiveFinishView : IUnifiedProgressiveWidgetView
	{
		void ToggleAnimation(bool isAnimated);
	}
}
