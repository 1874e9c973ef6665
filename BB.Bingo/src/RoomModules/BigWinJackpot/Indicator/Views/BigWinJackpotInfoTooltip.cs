/*
 * One-way tooltip explaining the jackpot, whose per-mode content is chosen by SetMode. Both state
 * holders are looked up by id at construction. Showing resets the info_tooltip holder to its
 * default state before the base class's show logic runs, and the bounding rectangle reported to
 * the base class is empty.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views
{
    internal class BigWinJackpotInfoTooltip : OneWayTooltip, IBigWinJackpotInfoTooltip
    {
        private readonly IControlComponentHolder _infoTooltip;
        private readonly IControlComponentHolder _tooltipStates;

        public BigWinJackpotInfoTooltip(ContainerNode rootNode,
                                        IHierarchicContentManager contentManager,
                                        InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            _infoTooltip = rootNode.FindByIdAndVerify<IControlComponentHolder>("info_tooltip");
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_states");
        }

        public void SetMode(int mode)
        {
            _tooltipStates.ToState($"mode_{mode}");
        }

        protected override Rectangle GetBoundingRect() => Rectangle.Empty;

        protected override void OnShow()
        {
            // The reset comes first so each showing starts from the default state rather than from
            // where the last one ended.
            _infoTooltip.ToState("default");
            base.OnShow();
        }
    }
}
