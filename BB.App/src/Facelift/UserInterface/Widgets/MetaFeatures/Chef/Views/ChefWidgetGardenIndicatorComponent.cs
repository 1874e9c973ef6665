using BB.Features.Chef.Common;
using BB.Features.Chef.Common.Indicators;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views
{
    /// <summary>
    /// Controls visualization of the notification of what Chef's garden requires a user to perform an action.
    /// Either to plant something into Chef's garden or to harvest from it. 
    /// </summary>
    internal class ChefWidgetGardenIndicatorComponent : IChefWidgetGardenIndicatorComponent
    {
        private readonly FlagIndicator _collectIndicator;
        private readonly FlagIndicator _wateringIndicator;
        
        /// <summary>
        /// Both flags share the same show and hide state ids and differ only in their node id.
        /// </summary>
        public ChefWidgetGardenIndicatorComponent(AbstractNode rootNode)
        {
            const string showStateId = "show";
            const string hideStateId = "hide";
            
            _collectIndicator = new FlagIndicator(
                rootNode,
                "ready_to_collect",
                showStateId,
                hideStateId);
            _wateringIndicator = new FlagIndicator(
                rootNode,
                "ready_to_water",
                showStateId,
                hideStateId);
        }
        
        public void Update(bool isReadyForCollecting, bool isReadyForWatering)
        {
            _collectIndicator.SetVisible(isReadyForCollecting);
            _wateringIndicator.SetVisible(isReadyForWatering);
        }
    }
}
