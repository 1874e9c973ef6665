using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views;

namespace BB.Slots.Machines.Game398.Flow.Modules.WildReelsAnimation.Views
{
	/// <summary>
	/// The biker animation over the wild reels.
	/// </summary>
	internal interface IHogWildBikerAnimationView : IWildReelsAnimationView
	{
	}
}
