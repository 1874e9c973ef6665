/*
 * Switches the "recomplete_frame" holder and the "tf_round" text to show the album round. A round
 * above 1 shows "Round N", and anything else returns the frame to "default" without touching the
 * text.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Main.Views.Components
{
	internal class AlbumRecompleteComponent : IAlbumRecompleteComponent
	{
		private const string RoundTextFormat = "Round {0}";

		private readonly IControlComponentHolder _recompleteFrameHolder;
		private readonly AbstractTextRendererNode _recompleteRoundTextNode;

		public AlbumRecompleteComponent(ContainerNode rootNode)
		{
			_recompleteFrameHolder = rootNode.FindById<IControlComponentHolder>("recomplete_frame");
			_recompleteRoundTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_round");
		}

		public void Show(int round)
		{
			if (round > 1)
			{
				_recompleteFrameHolder.ToState("recomplete");
				// E.g. round 3 shows "Round 3".
				_recompleteRoundTextNode.SetText(string.Format(RoundTextFormat, round.ToCommaSeparatedString()));
			}
			else
			{
				_recompleteFrameHolder.ToState("default");
			}
		}
	}
}
