/*
 * Root view of the mini pick game. It adds nothing to the base pick game view and is bound to the
 * "minigame.object" resource in the mini game package.
 */
using BB.Features.Assets.Common;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.Common.Views
{
	[SlotResource(SlotPackages.MiniGame, "minigame.object")]
	internal class MiniPickGameView : PickGameView, IMiniPickGameView
	{
		public MiniPickGameView(ContainerNode root, IHierarchicContentManager contentManager, ICommonSounds commonSounds) : base(root, contentManager, commonSounds)
		{
		}
	}
}
