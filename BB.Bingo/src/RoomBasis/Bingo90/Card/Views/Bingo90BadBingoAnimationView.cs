/*
 * Plays a bad-bingo animation. The constructor finds the component holder with id bad_bingo under
 * the root node, and Play switches that holder to its play state.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
	internal class Bingo90BadBingoAnimationView : UiControl, IBingo90BadBingoAnimationView
	{
		private readonly IControlComponentHolder _badBingoAnimationStates;

		public Bingo90BadBingoAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
			base(rootNode, contentManager)
		{
			_badBingoAnimationStates =
				rootNode.FindByIdAndVerify<IControlComponentHolder>(
					"bad_bingo");
		}

		public void Play()
		{
			_badBingoAnimationStates.ToState("play");
		}
	}
}
