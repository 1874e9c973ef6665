/*
 * Wraps a node so it can be shown for a while as a rendered texture instead of drawn live.
 * Normally the wrapped node is a direct child. ShowSnapshotAsync moves it into a render target
 * sized to the current projection and shows the resulting texture centred on screen, and
 * HideSnapshot moves it back. The renderer's TextureReady handler is what copies each finished
 * texture into the displayed texture node.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Graphics;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Threading;

namespace BB.Bingo.Common.Nodes
{
	public class SnapshotNode : ContainerNode
	{
		#region private vars

		private readonly TextureRendererNode _textureRendererNode;

		private readonly RenderTargetNode _renderTargetNode;

		private readonly ScreenAlignmentNode _alignmentNode;

		private readonly AbstractNode _snapshotableNode;

		#endregion

		public SnapshotNode(AbstractNode snapshotableNode) 
			: base(snapshotableNode.Game, RenderPriority.Content)
		{
			_snapshotableNode = snapshotableNode;
			BoundingRect = _snapshotableNode.BoundingRect;
			AddChild(_snapshotableNode);
			_alignmentNode = new ScreenAlignmentNode(_snapshotableNode.Game, RenderPriority.Background)
			{
				HAlignment = HAlignment.Center,
				VAlignment = VAlignment.Center
			};
			_renderTargetNode = CreateRenderTargetNode(_snapshotableNode.Game);
			_textureRendererNode = new TextureRendererNode(_snapshotableNode.Game);
			_renderTargetNode.Renderer.TextureReady += (t) => _textureRendererNode.TextureRenderer.Texture = t;
			_alignmentNode.AddChild(_renderTargetNode);
			_alignmentNode.AddChild(_textureRendererNode);
		}

		public async Task ShowSnapshotAsync()
		{
			var projection = Game.GetCurrentProjection();
			var projectionSize = projection.Size();
			var midpoint = new Size(projectionSize).GetMidpoint();
			// The origin is the projection midpoint; for a 1920x1080 projection the texture pivots
			// at 960,540 inside the centring alignment node.
			_textureRendererNode.TransformModel.Origin = midpoint;
			_renderTargetNode.Renderer.CoordinateSystemF = projection;
			_renderTargetNode.Renderer.Size = new Size(projectionSize);
			RemoveChild(_snapshotableNode, ComponentRemoveMode.Permanently);
			AddChild(_alignmentNode);
			_renderTargetNode.AddChild(_snapshotableNode);
			// Returns only after the next frame action pass, so the render target gets a frame to
			// draw before the caller goes on.
			await SwitchContext.GetAwaiter(_renderTargetNode.Game.NextFrameActionPass);
		}

		public void HideSnapshot()
		{
			_renderTargetNode.RemoveChild(_snapshotableNode, ComponentRemoveMode.Permanently);
			RemoveChild(_alignmentNode, ComponentRemoveMode.InNextFrame);
			AddChild(_snapshotableNode);
		}

		#region overrides

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Children are detached in the next frame, and each owned node is disposed,
				// including the wrapped one.
				RemoveAllChildren(ComponentRemoveMode.InNextFrame);
				_alignmentNode.RemoveAllChildren(ComponentRemoveMode.InNextFrame);
				_snapshotableNode.Dispose();
				_textureRendererNode.Dispose();
				_renderTargetNode.Dispose();
				_alignmentNode.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		private static RenderTargetNode CreateRenderTargetNode(Game game)
		{
			var node = new RenderTargetNode(game, RenderPriority.Description)
			{
				RenderStates =
				{
					BlendState = game.RenderSupport.BlendStatesManager.AlphaBlend
				},
				Renderer =
				{
					Mode = RenderTargetRendererMode.Release
				}
			};
			return node;
		}
	}
}
