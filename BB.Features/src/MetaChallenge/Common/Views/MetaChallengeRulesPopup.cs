/*
 * Rules popup whose close and play buttons both just close it, returning no result.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne;

namespace BB.Features.MetaChallenge.Common.Views
{
	public class MetaChallengeRulesPopup : Popup<Unit>, IMetaChallengeRulesPopup
	{
		public MetaChallengeRulesPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			var closeButton = rootNode.FindById<ButtonNode>("btn_close");
			HandleCloseButton(closeButton);

			var playButton = rootNode.FindById<ButtonNode>("btn_play");
			// The play button is wired as a second close button, so it does exactly what the close
			// button does.
			HandleCloseButton(playButton);
		}
	}
}
