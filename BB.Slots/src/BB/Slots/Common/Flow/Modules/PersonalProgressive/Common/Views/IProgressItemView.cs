/*
 * Progress item view with a level, a static display, and an animation with a reported duration.
 */
using BB.Slots.Common.Views;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views
{
	internal interface IProgressItemView : ISlotCityView
	{
		int AnimDuration { get; }
		void Animate();
		void ShowStatic();
		void SetLevel(int level);
	}
}
