/*
 * A tier points component that differs from its base only in formatting: the amount is shown in
 * short form through ChefNumberConverter.ToShortTierPoints.
 */
using BB.Features.Chef.Popup.Common.DisplayReward;
using BB.Features.Chef.Popup.Main.Common;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.DisplayReward
{
    internal class ChefDishTierPointsComponent : ChefTierPointsComponent, IChefDishTierPointsComponent
    {
        public ChefDishTierPointsComponent(ContainerNode rootNode)
            : base(rootNode)
        {
        }
        
        protected override string GetTierPointsToDisplay(long pointsAmount) =>
            ChefNumberConverter.ToShortTierPoints(pointsAmount);
    }
}
