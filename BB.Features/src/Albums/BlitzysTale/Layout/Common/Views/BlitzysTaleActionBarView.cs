/*
 * BlitzysTale album action bar that shows or hides the magic wheel button. It switches the rules
 * button between its "up" and "up1" states to match.
 */
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.BlitzysTale.Layout.Common.Views
{
    class BlitzysTaleActionBarView : ActionBarViewBase
    {
        public BlitzysTaleActionBarView(ContainerNode rootNode) : base(rootNode) {}
        
        public override void ShowMagicWheel()
        {
            MagicWheelButton.Visible = true;
            StateUtils.ToState(RulesButton, "up");
        }

        public override void HideMagicWheel()
        {
            MagicWheelButton.Visible = false;
            StateUtils.ToState(RulesButton, "up1");
        }

        /// <summary>
        /// The indication is shown by putting the wheel button in "up1" and cleared by returning it
        /// to "up".
        /// </summary>
        public override void ShowMagicWheelIndication()
        {
            StateUtils.ToState(MagicWheelButton, "up1");
        }

        public override void HideMagicWheelIndication()
        {
            StateUtils.ToState(MagicWheelButton, "up");
        }
    }
}
