/*
 * Fly item for the StoryTrail bingo animation that adds a visual mode switch to ModFlyAnimView.
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views
{
	internal class StoryTrailBingoAnimationFlyItemView : ModFlyAnimView, IStoryTrailBingoAnimationFlyItemView
	{
		private readonly IControlComponentHolder _modeStates;

		public StoryTrailBingoAnimationFlyItemView( ContainerNode rootNode, IHierarchicContentManager contentManager ) : base( rootNode, contentManager )
		{
			_modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>( "modes" );
		}

		public void SetMode( int modeIndex )
		{
			// The state name is built from the index, so mode 2 selects "mode_2"; this method does
			// not check whether the asset defines that state.
			_modeStates.ToState( $"mode_{modeIndex}" );
		}
	}
}
