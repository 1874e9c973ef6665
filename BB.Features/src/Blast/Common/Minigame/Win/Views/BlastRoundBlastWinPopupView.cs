/*
 * Round-win variant of the win popup that adds an items state holder and selects its state by
 * round number.
 */
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Win.Views
{
    internal class BlastRoundBlastWinPopupView : BlastBlastWinPopupViewBase, IBlastRoundBlastWinPopupView
    {
        private readonly IControlComponentHolder _itemStates;

        public BlastRoundBlastWinPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, keyboardSettings)
        {
            _itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("items_states");
        }

        public void SetRoundData(int round)
        {
            // For example, round 3 selects "level_3", so items_states needs a state for every
            // round value passed in.
            _itemStates.ToState(string.Format("level_{0}", round));
        }
    }
}
