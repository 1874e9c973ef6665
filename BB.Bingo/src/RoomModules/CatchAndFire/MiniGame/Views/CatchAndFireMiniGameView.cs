/*
 * Serves as the top-level mini-game screen. The base view gets the root wrapped by an
 * aspect-ratio-dependent state node, while the world and transition popup placeholders are looked
 * up on the unwrapped root. Tier content and the unlock tier view are attached from outside and
 * kept in properties for later access, and the show and hide animations complete at once.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Features.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireMiniGameView : BingoMiniGameViewBase, ICatchAndFireMiniGameView
	{
		private readonly ContainerNode _contentPlaceholder;
		private readonly ContainerNode _unlockViewPlaceholder;

		public CatchAndFireMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
			: base(rootNode.WrapByStateDependsOnAspectRatioNode("minigame", "minigame_screen"), contentManager)
		{
			_contentPlaceholder = rootNode.FindById<ContainerNode>("world_ph");
			_unlockViewPlaceholder = rootNode.FindById<ContainerNode>("transition_popup_ph");
		}

		public ICatchAndFireTierContentView TierContentView { get; private set; }
		public ICatchAndFireUnlockTierView UnlockTierView { get; private set; }

		public override Task ShowAnimatedAsync()
		{
			return Task.CompletedTask;
		}

		public override Task HideAnimatedAsync()
		{
			return Task.CompletedTask;
		}

		public void AddTierContent(ICatchAndFireTierContentView contentView)
		{
			TierContentView = contentView;
			_contentPlaceholder.AddChild(contentView);
		}

		public void RemoveTierContent()
		{
			// Only the placeholder's children are removed; TierContentView still refers to the
			// last view added.
			_contentPlaceholder.RemoveAllChildren();
		}

		public void AddUnlockTierView(ICatchAndFireUnlockTierView contentView)
		{
			UnlockTierView = contentView;
			_unlockViewPlaceholder.AddChild(contentView);
		}

		public void RemoveUnlockTierView()
		{
			_unlockViewPlaceholder.RemoveAllChildren();
		}
	}
}
