/*
 * Measures the side menu. It hides the VIP and reward layout entries at construction and reports
 * Height as the summed heights of the visible children of the menu layout container.
 */
using System.Linq;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Layouts;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    internal class OptionsControl: IOptionsControl
    {
        private readonly ContainerNode _layoutContainer;
        private readonly BoundsLayoutElementNode _vipLayout;
        private readonly BoundsLayoutElementNode _oneRewardsLayout;

        public OptionsControl(ContainerNode content)
        {
            _layoutContainer = content.FindByIdAndVerify<ContainerNode>("side_menu_layout");
            _vipLayout = content.FindByIdAndVerify<BoundsLayoutElementNode>("vip_zone_layout");
            _oneRewardsLayout = content.FindByIdAndVerify<BoundsLayoutElementNode>("reward_system_layout");
            _vipLayout.SetLayoutElementVisibility(false);
            _oneRewardsLayout.SetLayoutElementVisibility(false);
        }

        /// <summary>
        /// Hidden children are skipped, so children 40, 60 (hidden) and 50 high give 90; with no
        /// visible children the result is 0.
        /// </summary>
        public int Height =>
            _layoutContainer.Children
                            .Where(n => n.Visible)
                            .Sum(c => c.BoundingRect.Height);
    }
}
