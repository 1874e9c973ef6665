/*
 * Wraps the bingo win animation asset. PlayAsync drives the "win_animation" holder to "play" under
 * the given token. IntroCompleted fires when the asset raises "fly_out". GetFlyStartWorldPosition
 * returns the world point where a fly item starts.
 */
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Vector2D = Monosyne.Vector2D;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views
{
	internal class StoryTrailBingoAnimationView : UiControl, IStoryTrailBingoAnimationView
	{
		private readonly AbstractNode _flyItemPlaceholder;
		private readonly IControlComponentHolder _bingoAnimationStates;

		/// <summary>
		/// Starts as an empty delegate, so Invoke works even with no subscribers.
		/// </summary>
		public event Action IntroCompleted = () => { };

		public StoryTrailBingoAnimationView( ContainerNode rootNode, IHierarchicContentManager contentManager ) : base( rootNode, contentManager )
		{
			_flyItemPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>( "fly_ph" );
			_bingoAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>( "win_animation" );

			rootNode.AddEventHandler( "fly_out", e => IntroCompleted.Invoke() );
		}

		public Task PlayAsync( CancellationToken token )
		{
			return _bingoAnimationStates.ToStateAsync( "play", token );
		}

		public Vector2D GetFlyStartWorldPosition()
		{
			// The placeholder's position is in its parent's local space, so the parent's transform
			// converts it to world space.
			return _flyItemPlaceholder.Parent.CalculateLocalToWorld( _flyItemPlaceholder.TransformModel.Position );
		}
	}
}
