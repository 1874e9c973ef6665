/*
 * Wild reels animation component for game 398 that binds the shared base to
 * HogWildBikerAnimationView and adds no behavior.
 */
using BB.Slots.Common.Views;
using BB.Slots.Machines.Game398.Flow.Modules.WildReelsAnimation.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Components;

namespace BB.Slots.Machines.Game398.Flow.Modules.WildReelsAnimation.Components
{
	internal class HogWildBikerAnimationComponent : WildReelsAnimationComponent<HogWildBikerAnimationView>
	{
		public HogWildBikerAnimationComponent(ISlotViewsFactory slotSceneFactory) 
			: base(slotSceneFactory)
		{
		}
	}
}
