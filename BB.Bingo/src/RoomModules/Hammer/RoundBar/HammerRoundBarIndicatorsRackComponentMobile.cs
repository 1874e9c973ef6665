/*
 * Mirrors one indicator rack in two scene layouts, a collapsed one and a normal one, by wrapping a
 * non-mobile rack around the "indicators" node of each root. Amount and fill calls go to both
 * racks so they stay in step. GetIndicator returns the indicator from whichever layout the
 * Collapsed flag selects. CollapseAsync and UncollapseAsync only flip that flag, run no animation
 * and return completed tasks.
 */
using System.Threading.Tasks;
using BB.Bingo.Common.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    public class HammerRoundBarIndicatorsRackComponentMobile : IHammerRoundBarIndicatorsRackComponentMobile
    {
        private const string IndicatorsRackNodeId = "indicators";

        private readonly IHammerRoundBarIndicatorsRackComponent _rackViewCollapsed;
        private readonly IHammerRoundBarIndicatorsRackComponent _rackViewNormal;

        public HammerRoundBarIndicatorsRackComponentMobile(ContainerNode rootNodeCollapsed,
                                                           ContainerNode rootNodeNormal)
        {
            var indicatorsRackNodeCollapsed = rootNodeCollapsed.FindById<ContainerNode>(IndicatorsRackNodeId);
            _rackViewCollapsed = new HammerRoundBarIndicatorsRackComponentNotMobile(indicatorsRackNodeCollapsed);
            var indicatorsRackNodeNormal = rootNodeNormal.FindById<ContainerNode>(IndicatorsRackNodeId);
            _rackViewNormal = new HammerRoundBarIndicatorsRackComponentNotMobile(indicatorsRackNodeNormal);
            // Starts collapsed, so GetIndicator reads from the collapsed rack until
            // UncollapseAsync is called.
            Collapsed = true;
        }

        public bool Collapsed
        {
            get;
            private set;
        }

        public void SetSupportIndicatorsAmount(int amount)
        {
            _rackViewCollapsed.SetSupportIndicatorsAmount(amount);
            _rackViewNormal.SetSupportIndicatorsAmount(amount);
        }

        public HammerRoundProgressBarIndicatorComponent GetIndicator(int number)
        {
            // The number is 1-based, as in the wrapped rack, and is passed through unchanged.
            return !Collapsed ? _rackViewNormal.GetIndicator(number) : _rackViewCollapsed.GetIndicator(number);
        }

        public void FillIndicator(int number)
        {
            // Both racks are filled and their animation tasks discarded, so the layout not shown
            // already displays the fill when the bar is toggled.
            _ = _rackViewNormal.GetIndicator(number).OnAsync();
            _ = _rackViewCollapsed.GetIndicator(number).OnAsync();
        }

        public Task CollapseAsync()
        {
            Collapsed = true;
            return Task.CompletedTask;
        }

        public Task UncollapseAsync()
        {
            Collapsed = false;
            return Task.CompletedTask;
        }
    }
}
