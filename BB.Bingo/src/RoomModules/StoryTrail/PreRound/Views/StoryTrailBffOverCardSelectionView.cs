/*
 * Displays the purchase-mode indicator by switching two state holders found in its content. One
 * holder selects the animated item for each mode, and the other selects the layout matching the
 * number of modes.
 */
using BB.Assets;
using Monosyne.Scene.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.Context;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.PreRound.Views
{
	internal class StoryTrailBffOverCardSelectionView : UiControl, IStoryTrailBffOverCardSelectionView
	{
		private readonly IControlComponentHolder _itemHolderStates;
		private readonly IControlComponentHolder _layoutHolderStates;

		public StoryTrailBffOverCardSelectionView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_itemHolderStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("item_selector");
			_layoutHolderStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("layout_selector");
		}

		public void ShowNextFlyItem(int modeIndex)
		{
			// Forward moves go to the plain mode state, for example mode_2.
			_itemHolderStates.ToState($"mode_{modeIndex}");
		}

		public void ShowPreviousFlyItem(int modeIndex)
		{
			// Backward moves use a separate state with a _back suffix for the target mode, for
			// example mode_1_back.
			_itemHolderStates.ToState($"mode_{modeIndex}_back");
		}

		public void SetModesLayout(int modeMaxIndex)
		{
			// Layout states are named by mode count, not by max index, so max index 2 selects
			// layout_3.
			_layoutHolderStates.ToState($"layout_{modeMaxIndex + 1}");
		}
	}
}
