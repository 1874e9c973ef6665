/*
 * Builds a shareable image of a big win. The content sits inside a render-target node and is set
 * up through chained With calls for win type and amount, output size and background. The result is
 * then read back from the render target's texture into a bitmap. The target is switched to
 * multi-frame mode at construction, and GenerateBitmapAsync waits one frame before copying, so
 * settings applied earlier in the chain can be drawn first.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Feed.Model;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Images;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using PackageAttributes;

namespace BB.Slots.Features.BigWinWheels.Views
{
    [SceneResource("external/features/slots/win_wheels", "share_template.object")]
    public class BigWinWheelsShareTemplateView : SlotViewBase, IBigWinWheelsShareTemplateView
    {
        private RenderTargetNode _render_node;
        private ControlNode _content;
        private ControlNode _bg_placeholder;
        private ControlNode _slot_share;
        private BitmapTextNode _tf;

        public BigWinWheelsShareTemplateView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            // Depends on _render_node having been resolved by the time the constructor body runs.
            _render_node.Renderer.Mode = RenderTargetRendererMode.MultiFrame;
        }

        public IBigWinWheelsShareTemplateView WithWin(long winAmount, BigWinType winType)
        {
            // The enum's integer value names the state, so a win type whose value is 2 moves
            // slot_share to state "2". Invariant culture keeps the digits free of locale
            // formatting.
            _slot_share.ToState(((int)winType).ToString(CultureInfo.InvariantCulture));
            _slot_share.ChangeText(winAmount.ToCommaSeparatedString());
            return this;
        }

        public IBigWinWheelsShareTemplateView WithSize(Size size)
        {
            _content.Scale(size, StretchMode.FitToScreen, StretchDirection.Both);
            _render_node.Renderer.Size = size;
            // The old coordinate origin is multiplied by the content's horizontal scale so it
            // follows the rescaled content. For example, a position of (10, 20) at scale 0.5
            // becomes (5, 10), paired with the new size.
            _render_node.Renderer.CoordinateSystem = new Rectangle(_render_node.Renderer.CoordinateSystem.Position() * _content.TransformModel.Scale.X, size);
            return this;
        }

        public IBigWinWheelsShareTemplateView WithBackground(IContentView background)
        {
            _bg_placeholder.AddChild(background);
            return this;
        }

        public async Task<BitmapImage> GenerateBitmapAsync()
        {
            // Waits for the next frame pass so the render target can hold the current setup before
            // its pixels are read.
            await Content.Game.NextFrameActionPass;

            var renderTargetTexture = _render_node.Renderer.TargetTexture;
            // The bitmap takes the texture's format, width, height and premultiplied-alpha flag,
            // so the raw copy below matches its layout.
            var backBuffer = new BitmapImage(renderTargetTexture.Format, renderTargetTexture.Width, renderTargetTexture.Height, renderTargetTexture.PremultipliedAlpha);
            Content.Game.Platform.GraphicsDevice.ImmediateContext.CopyToDataBlock(renderTargetTexture, new Rectangle(0, 0, renderTargetTexture.Width, renderTargetTexture.Height), backBuffer.DataBlock);

            return backBuffer;
        }

        #region State Machine: slot_share

        #region 1

        private void Slot_share_1()
        {
            _slot_share.StateMachine.SendEvent("1");
        }

        private Task Slot_share_1_Async()
        {
            return SendEventAsync(_slot_share, "1");
        }

        #endregion

        #region 2

        private void Slot_share_2()
        {
            _slot_share.StateMachine.SendEvent("2");
        }

        private Task Slot_share_2_Async()
        {
            return SendEventAsync(_slot_share, "2");
        }

        #endregion

        #region 3

        private void Slot_share_3()
        {
            _slot_share.StateMachine.SendEvent("3");
        }

        private Task Slot_share_3_Async()
        {
            return SendEventAsync(_slot_share, "3");
        }

        #endregion

        #endregion

        protected override void InitializeComponents()
        {
            _render_node = _rootNode.FindById<RenderTargetNode>("render_node");
            _content = _render_node.FindById<ControlNode>("content");
            _bg_placeholder = _content.FindById<ControlNode>("bg_placeholder");
            _slot_share = _content.FindById<ControlNode>("slot_share");
            _tf = _slot_share.FindById<BitmapTextNode>("tf");

            base.InitializeComponents();
        }
    }
}
