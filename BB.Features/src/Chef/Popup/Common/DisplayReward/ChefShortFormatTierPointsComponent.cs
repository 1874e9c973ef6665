/*
 * A tier-points component that formats amounts with ChefNumberConverter.ToShortTierPoints instead
 * of comma separation. It keeps the base node lookup and the show and hide states.
 */
using BB.Features.Chef.Popup.Main.Common;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.DisplayReward
{
    internal class ChefShortFormatTierPointsComponent : ChefTierPointsComponent, IChefShortFormatTierPointsComponent
    {
        public ChefShortFormatTierPointsComponent(ContainerNode rootNode) : base(rootNode)
        {
        }

        protected override string GetTierPointsToDisplay(long pointsAmount) =>
            ChefNumberConverter.ToShortTierPoints(pointsAmount);
    }
}
