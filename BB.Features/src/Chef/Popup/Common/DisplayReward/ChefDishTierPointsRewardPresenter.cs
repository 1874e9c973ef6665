/*
 * Reuses the tier-points presenter for dish rewards without changing it. It only narrows the
 * component factory to short-format components and adds the dish presenter interface.
 */
using BB.Features.Chef.Popup.Common.Presenters;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Chef.Popup.Common.DisplayReward
{
    internal class ChefDishTierPointsRewardPresenter : ChefTierPointsRewardPresenter, IChefDishDisplayRewardPresenter
    {
        public ChefDishTierPointsRewardPresenter(Func<ContainerNode, IChefShortFormatTierPointsComponent> componentFunc)
            : base(componentFunc)
        {
        }
    }
}
