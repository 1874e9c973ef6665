/*
 * Runs the imBlitzyPopup node as a one-shot popup. The constructor finds the popup's state holder
 * and its green_btn child by id. ShowAsync shows the popup, waits for the first button click and
 * then hides it.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Fsm;
using Monosyne.Resource;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FtueRound.Views
{
    internal class FtueImBlitzyPopupComponent
    {
        private const string PopupId = "imBlitzyPopup";

        private readonly IControlComponentHolder _popup;
        private readonly AbstractButtonNode _button;

        public FtueImBlitzyPopupComponent(AbstractNode rootNode)
        {
            _popup = rootNode.FindByIdAndVerify<IControlComponentHolder>(PopupId);
            // The popup id is looked up again as a plain node so that green_btn is searched for
            // only inside the popup's subtree, not across the whole root.
            _button = rootNode.FindByIdAndVerify<AbstractNode>(PopupId).FindByIdAndVerify<AbstractButtonNode>("green_btn");
        }

        public async System.Threading.Tasks.Task ShowAsync()
        {
            _popup.ToState("showAnimated");
            // FromEvent gets both the attach and detach callbacks for Clicked. The await takes no
            // token, so ShowAsync stays pending until a click arrives.
            await TaskUtils.FromEvent(a => { _button.Clicked += a; }, a => { _button.Clicked -= a; });
            _popup.ToState("hidden");
        }
    }
}
