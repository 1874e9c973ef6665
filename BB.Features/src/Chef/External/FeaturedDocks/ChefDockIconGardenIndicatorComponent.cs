/*
 * Shows or hides the collect and watering tips on a chef dock icon from two flags. Each tip is a
 * FlagIndicator built on a node id with "show" and "hide" state names.
 */
using BB.Features.Chef.Common.Indicators;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal class ChefDockIconGardenIndicatorComponent : IChefDockIconGardenIndicatorComponent
    {
        private readonly FlagIndicator _collectIndicator;
        private readonly FlagIndicator _wateringIndicator;
        
        public ChefDockIconGardenIndicatorComponent(ContainerNode rootNode)
        {
            var show = "show";
            var hide = "hide";
            
            _collectIndicator = new FlagIndicator(rootNode, "collect_tip", show, hide);
            _wateringIndicator = new FlagIndicator(rootNode, "watering_tip", show, hide);
        }
        
        /// <summary>
        /// Both tips are written on every call, so passing false hides a tip that was shown before.
        /// </summary>
        public void Update(bool isReadyForCollecting, bool isReadyForWatering)
        {
            _collectIndicator.SetVisible(isReadyForCollecting);
            _wateringIndicator.SetVisible(isReadyForWatering);
        }
    }
}
