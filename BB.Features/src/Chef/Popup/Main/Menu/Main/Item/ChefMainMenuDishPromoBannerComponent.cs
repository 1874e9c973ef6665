using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
	/// <summary>
	/// A component which controls a dish promo banner on the Main Menu.
	/// It performs a different action based on a given DishModel.
	/// </summary>
	internal class ChefMainMenuDishPromoBannerComponent : ChefMenuDishPromoBannerComponent, IChefMainMenuDishPromoComponent
	{
		private readonly IControlComponentHolder _promoSignStates;

		public ChefMainMenuDishPromoBannerComponent(ContainerNode rootNode) : base(rootNode)
		{
			_promoSignStates = rootNode.FindById<IControlComponentHolder>("promo_sign");
		}

		public void ToAnimationMode()
		{
			_promoSignStates.ToState("hide");
		}

		public void AnimatePromo()
		{
			_promoSignStates.ToState("show_anim");
		}

		/// <summary>
		/// The banner is hidden when the whole category is on promo, because a per-dish banner
		/// would then mark nothing out.
		/// </summary>
		public override void UpdatePromo(DishModel dish)
		{
			bool showPromoBanner = dish.Promo != null && !dish.Category.AllDishesHavePromo; 
			PromoBanner.ToState(showPromoBanner ? "show" : "hide");
			if (showPromoBanner) _countdown.Start(dish.Promo.EndTime);
		}
	}
}
