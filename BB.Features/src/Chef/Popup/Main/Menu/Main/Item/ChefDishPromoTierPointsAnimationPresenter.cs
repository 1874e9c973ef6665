/*
 * Builds the tier-points animation component from a view node and uses it only for dishes whose
 * promo carries chef tier-point rewards. SetupView must run before SetData, which throws
 * otherwise. SetData records HasPromo, and AnimatePromo and ToAnimationMode check it before
 * touching the component.
 */
using System;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
	internal class ChefDishPromoTierPointsAnimationPresenter : IChefDishPromoRewardAnimationPresenter
	{
		private readonly Func<ContainerNode, IChefDishPromoTierPointsAnimationComponent> _componentFactory;
		private IChefDishPromoTierPointsAnimationComponent _component;

		protected bool HasPromo { get; private set; }

		public ChefDishPromoTierPointsAnimationPresenter(
			Func<ContainerNode, IChefDishPromoTierPointsAnimationComponent> componentFactory)
		{
			_componentFactory = componentFactory;
		}

		public virtual void SetupView(ContainerNode node)
		{
			_component = _componentFactory.Invoke(node);
		}

		public virtual void SetData(DishModel dish)
		{
			if (_component == null)
			{
				throw new InvalidOperationException("SetupView was never called.");
			}

			// HasPromo is true only when a promo exists and at least one of its original rewards
			// has type ChefTierPoints. A dish with no promo, or whose rewards are all of other
			// types, gives false.
			HasPromo = dish.Promo != null && dish.Promo.OriginalRewards.Any(r => r.Type == RewardType.ChefTierPoints);
		}

		public void AnimatePromo()
		{
			if (HasPromo)
			{
				_component.AnimatePromo();
			}
		}

		public void ToAnimationMode()
		{
			if (HasPromo)
			{
				_component.ToAnimationMode();
			}
		}

		public void ToStaticMode()
		{
			// This call is not gated by HasPromo, so the static container is shown for every dish
			// once SetupView has run.
			_component.ToStaticMode();
		}
	}
}
