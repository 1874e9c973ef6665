/*
 * Coordinates a dish's promo display on the main menu. Reward presenters receive only the dish's
 * promo, reward-animation presenters receive the whole dish, and one promo component is built from
 * the view node. SetupView must come before SetData, which stores the dish for later calls.
 * AnimatePromo, ToAnimationMode and ToStaticMode reach every animation presenter, but only the
 * first two also drive the promo component. Dispose releases only the component.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
	internal class ChefMainMenuDishPromoPresenter : IChefMainMenuDishPromoPresenter
	{
		private readonly IChefDishPromoRewardPresenter[] _promoRewardPresenters;
		private readonly IChefDishPromoRewardAnimationPresenter[] _promoRewardAnimationPresenters;
		private readonly Func<ContainerNode, IChefMainMenuDishPromoComponent> _componentFactory;

		private IChefMainMenuDishPromoComponent _promoComponent;
		protected DishModel DishModel;

		public ChefMainMenuDishPromoPresenter(
			IChefDishPromoRewardPresenter[] promoRewardPresenters,
			IChefDishPromoRewardAnimationPresenter[] promoRewardAnimationPresenters,
			Func<ContainerNode, IChefMainMenuDishPromoComponent> componentFactory)
		{
			_promoRewardPresenters = promoRewardPresenters;
			_promoRewardAnimationPresenters = promoRewardAnimationPresenters;
			_componentFactory = componentFactory;
		}

		public void SetupView(ContainerNode node)
		{
			_promoRewardPresenters.ForEach(p => p.SetupView(node));
			_promoRewardAnimationPresenters.ForEach(p => p.SetupView(node));
			_promoComponent = _componentFactory.Invoke(node);
		}

		public void SetData(DishModel dish)
		{
			DishModel = dish;

			// dish.Promo is passed as is, so reward presenters receive null for a dish without a
			// promo.
			_promoRewardPresenters.ForEach(p => p.SetData(dish.Promo));
			_promoRewardAnimationPresenters.ForEach(p => p.SetData(dish));
			_promoComponent.UpdatePromo(DishModel);
		}
		
		public void AnimatePromo()
		{
			_promoRewardAnimationPresenters.ForEach(p => p.AnimatePromo());

			// No need to update promo, as the promo is part of our DishModel.
			ShowPromoSign();
		}

		public void ToAnimationMode()
		{
			_promoRewardAnimationPresenters.ForEach(p => p.ToAnimationMode());
			_promoComponent.ToAnimationMode();
		}

		public void ToStaticMode()
		{
			_promoRewardAnimationPresenters.ForEach(p => p.ToStaticMode());

			// No need to update promo, as the promo is part of our DishModel.
		}

		public void Dispose()
		{
			_promoComponent.Dispose();
		}

		/// <summary>
		/// This method reads the dish stored by SetData, so SetData must have run before
		/// AnimatePromo.
		/// </summary>
		private void ShowPromoSign()
		{
			// Only animate if not all dishes have promo.
			if (!DishModel.Category.AllDishesHavePromo)
			{
				_promoComponent.AnimatePromo();
			}
		}
	}
}
