/*
 * Biker and smoke animation played over wild reels, loaded from the main package resource for game
 * 398. Covering plays the biker animation and then the smoke appearance, one after the other;
 * revealing only clears the smoke.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Machines.Game398.Flow.Modules.WildReelsAnimation.Views
{
	[SlotResource(SlotPackages.Main, "bonus_feature.object", 398)]
	internal class HogWildBikerAnimationView : SlotViewBase, IHogWildBikerAnimationView
	{
		private readonly ControlNode _biker;
		private readonly ControlNode _smoke;
		
		public HogWildBikerAnimationView(ContainerNode root, IHierarchicContentManager contentManager)
			: base(root, contentManager)
		{
			_biker = root.FindById<ControlNode>("biker_animations");
			_smoke = root.FindById<ControlNode>("smoke_container");
		}

		public async Task CoverAsync(int wildReelsCount, string type)
		{
			// Fewer than 4 wild reels play anim1, and 4 or more play anim2; e.g. 3 gives anim1.
			var state = wildReelsCount < 4 ? "anim1" : "anim2";
			await _biker.ToStateAsync(state);
			await _smoke.ToStateAsync("appear");
		}

		public Task RevealAsync(int wildReelsCount, string type)
		{
			return _smoke.ToStateAsync("disappear");
		}
	}
}
