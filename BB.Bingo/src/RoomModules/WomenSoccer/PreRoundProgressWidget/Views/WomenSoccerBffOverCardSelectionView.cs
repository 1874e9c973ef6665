/*
 * Switches named states on two component holders that are looked up and verified under the root
 * node when the view is built. One holder animates the item for the selected mode. The other picks
 * the layout for the number of modes.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal class WomenSoccerBffOverCardSelectionView : UiControl, IWomenSoccerBffOverCardSelectionView
    {
        private readonly IControlComponentHolder _itemHolderStates;
        private readonly IControlComponentHolder _layoutHolderStates;

        public WomenSoccerBffOverCardSelectionView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _itemHolderStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("item_selector");
            _layoutHolderStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("layout_selector");
        }

        public void ShowNextFlyItem(int modeIndex)
        {
            _itemHolderStates.ToState($"mode_{modeIndex}");
        }

        /// <summary>
        /// Moving back plays the reverse variant for the target mode, so going down to index 1
        /// enters mode_1_back.
        /// </summary>
        public void ShowPreviousFlyItem(int modeIndex)
        {
            _itemHolderStates.ToState($"mode_{modeIndex}_back");
        }

        public void SetModesLayout(int modeMaxIndex)
        {
            // The state is named by mode count rather than by highest index: a max index of 2
            // selects layout_3.
            _layoutHolderStates.ToState($"layout_{modeMaxIndex + 1}");
        }
    }
}
