/*
 * Places the milestone daily bonus panel into the canvas given by its parent and publishes it
 * through the widget views holder while the controller runs. The panel is created in OnInitialize,
 * added and registered in OnStart, then unregistered and removed with the Destroy mode in OnStop,
 * and disposed in OnDispose, so these steps rely on the controller lifecycle order.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.MapMilestones.Views;
using Monosyne.Components;

namespace BB.Features.MapMilestones.Controllers
{
    public class MapMilestoneDailyBonusController : ControllerWithResultBase
    {
        private readonly IMapMilestoneViewsFactory _viewsFactory;
        private readonly IWidgetViewsHolder _viewsHolder;
        private IMapMilestoneDailyBonusPanelView _dailyBonusPanel;

        public MapMilestoneDailyBonusController(IMapMilestoneViewsFactory viewsFactory, IWidgetViewsHolder viewsHolder)
        {
            _viewsFactory = viewsFactory;
            _viewsHolder = viewsHolder;
        }

        protected override void OnInitialize()
        {
            _dailyBonusPanel = _viewsFactory.CreateDailyBonusPanelView();
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_dailyBonusPanel);
            _viewsHolder.MapMilestoneDailyBonusView = _dailyBonusPanel;
        }

        protected override void OnStop()
        {
            // The holder is cleared before removal so it does not keep pointing at the panel being
            // removed.
            _viewsHolder.MapMilestoneDailyBonusView = null;
            Canvas.RemoveChild(_dailyBonusPanel, ComponentRemoveMode.Destroy);
        }

        protected override void OnDispose()
        {
            _dailyBonusPanel.Dispose();
        }
    }
}
