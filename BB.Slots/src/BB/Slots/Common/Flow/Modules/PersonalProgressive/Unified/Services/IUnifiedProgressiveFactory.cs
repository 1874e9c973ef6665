/*
 * Creates a component that is both a loose slot component and a unified progressive, and adds it
 * under a parent for an apparatus.
 */
using BB.Controllers;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveFactory<TComponent>
		where TComponent : LooseSlotComponentBase, IUnifiedProgressive
	{
		TComponent CreateAndAddComponent(ControllerBase parent, IApparatus apparatus);
	}
}
