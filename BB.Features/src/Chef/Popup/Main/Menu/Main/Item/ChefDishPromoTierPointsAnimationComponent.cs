/*
 * Switches the tier-points promo visuals between two state holders found under a root node, one
 * for the animation and one for the static display. Animation mode resets the animation to its
 * default state and hides the static container. Static mode shows the static container and empties
 * the animation.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
	internal class ChefDishPromoTierPointsAnimationComponent : IChefDishPromoTierPointsAnimationComponent
	{
		private readonly IControlComponentHolder _animationStates;
		private readonly IControlComponentHolder _staticStates;

		public ChefDishPromoTierPointsAnimationComponent(ContainerNode rootNode)
		{
			_animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("benefit_tier_anim");
			_staticStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_container");
		}

		public void AnimatePromo()
		{
			_animationStates.ToState("promo_anim");
		}

		public void ToAnimationMode()
		{
			_animationStates.ToState("default");
			_staticStates.ToState("hide");
		}

		public void ToStaticMode()
		{
			_staticStates.ToState("show");
			_animationStates.ToState("empty");
		}
	}
}
