/*
 * Plain action bar that shows or hides the magic wheel through button visibility. Its spin
 * indication methods do nothing, so spin eligibility is never displayed by this view.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Common.Views
{
    internal class DefaultAlbumActionBarView : ActionBarViewBase
    {
        public DefaultAlbumActionBarView(ContainerNode rootNode) : base(rootNode) { }

        public override void ShowMagicWheel() => MagicWheelButton.Visible = true;
        public override void HideMagicWheel() => MagicWheelButton.Visible = false;
        
        public override void ShowMagicWheelIndication() { }
        public override void HideMagicWheelIndication() { }
    }
}
