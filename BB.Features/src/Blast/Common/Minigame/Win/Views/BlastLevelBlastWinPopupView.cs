/*
 * Level-win variant of the win popup. It adds a "recomplete" state and a back-to-game button.
 * WaitUntilRecompletionHidAsync waits for that button's click before playing "recomplete_hide",
 * following the same pattern as the collect flow in the base class.
 */
using Core.Utils;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Blast.Common.Minigame.Win.Views
{
    internal class BlastLevelBlastWinPopupView : BlastBlastWinPopupViewBase, IBlastLevelBlastWinPopupView
    {
        private readonly AbstractButtonNode _backButtonNode;

        public BlastLevelBlastWinPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, keyboardSettings)
        {
            _backButtonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_back_to_game");
        }

        public void ShowRecompletion()
        {
            // Uses the shared PopupStates holder, so this state replaces whichever popup state was
            // active.
            PopupStates.ToState("recomplete");
        }

        public async Task WaitUntilRecompletionHidAsync(CancellationToken cancellationToken)
        {
            await TaskUtils.FromEventSafe(
                (a) => _backButtonNode.Clicked += a,
                (a) => _backButtonNode.Clicked -= a,
                cancellationToken);

            // A cancelled wait returns without the "recomplete_hide" transition.
            if (cancellationToken.IsCancellationRequested) { return; }

            await PopupStates.ToStateAsync("recomplete_hide", (string) null);
        }
    }
}
