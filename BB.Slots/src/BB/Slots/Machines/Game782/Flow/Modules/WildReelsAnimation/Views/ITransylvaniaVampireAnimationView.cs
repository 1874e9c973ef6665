using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views;

namespace BB.Slots.Machines.Game782.Flow.Modules.WildReelsAnimation.Views
{
	/// <summary>
	/// The vampire animation over the wild reels.
	/// </summary>
	internal interface ITransylvaniaVampireAnimationView : IWildReelsAnimationView
	{
	}
}
