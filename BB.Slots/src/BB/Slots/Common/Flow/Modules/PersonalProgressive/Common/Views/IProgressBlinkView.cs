/*
 * City view that plays a blink animation as a task.
 */
using BB.Slots.Common.Views;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views
{
	internal interface IProgressBlinkView : ISlotCityView
	{
		Task AnimateAsync();
	}
}
