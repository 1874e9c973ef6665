/*
 * Shows the welcome-back popup, waits for one click on its green button, then hides it. The task
 * returned by ShowAsync completes only after that click.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FtueRound.Views
{
    internal class FtueWelcomeBackPopupComponent
    {
        private const string PopupId = "welcome_back_popup";

        private readonly IControlComponentHolder _popup;
        private readonly AbstractButtonNode _button;

        public FtueWelcomeBackPopupComponent(AbstractNode rootNode)
        {
            _popup = rootNode.FindByIdAndVerify<IControlComponentHolder>(PopupId);
            // The button is looked up inside the popup, so a "green_btn" elsewhere in the scene is
            // not picked up.
            _button = rootNode.FindById(PopupId).FindByIdAndVerify<AbstractButtonNode>("green_btn");
        }

        public async Task ShowAsync()
        {
            _popup.ToState("show");
            await TaskUtils.FromEvent(a => _button.Clicked += a, a => _button.Clicked -= a);
            _popup.ToState("hidden");
        }
    }
}
