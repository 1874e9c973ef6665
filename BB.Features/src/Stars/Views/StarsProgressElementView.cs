/*
 * Shared base for star progress bar segments. A subclass supplies a nine-patch node for the
 * segment's width and a control component for its animation. The base maps Completed and
 * ShowAnimationAsync onto the "static", "default" and "anim" states, and it sets width relative to
 * the root's horizontal position.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;


namespace BB.Features.Stars.Views
{
	public abstract class StarsProgressElementView : UiControl, IStarsProgressElementView
	{
		#region STATE
		private const string StaticState = "static";
		private const string AnimState = "anim";
		private const string DefaultState = "default";
		#endregion

		protected abstract NinePatchNode WidthNode { get; }
		
		protected abstract IControlComponentHolder AnimationControlComponent { get; }
		
		protected StarsProgressElementView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
		}
		
		/// <summary>
		/// Reads the "anim" state's duration on every access rather than caching it.
		/// </summary>
		public float AnimtaionDuration => AnimationControlComponent.FindStateDuration(AnimState);

		public int Width
		{
			get => WidthNode.NinePatchRenderer.Size.Width;
			
			set
			{
				var ninePatchRenderer = WidthNode.NinePatchRenderer;
				// The assigned value is treated as a width measured from the root's left edge, so
				// the root's X is subtracted. For example, a value of 200 with BoundingRect.X = 30
				// gives a nine-patch width of 170, and the height is kept unchanged.
				ninePatchRenderer.Size = new Monosyne.Size(
					value - _rootNode.BoundingRect.X, 
					ninePatchRenderer.Size.Height
				);
			}
		}

		public bool Completed
		{
			set
			{
				// true jumps to "static" and false returns to "default". Neither choice plays the
				// "anim" state, which only ShowAnimationAsync starts.
				var state = value ? StaticState : DefaultState;
				AnimationControlComponent.ToState(state);
			}
		}

		public Task ShowAnimationAsync() => AnimationControlComponent.ToStateAsync(AnimState);
	}
}
