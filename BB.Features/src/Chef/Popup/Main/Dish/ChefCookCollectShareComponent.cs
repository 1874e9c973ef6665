/*
 * Wraps the share check box and collect button of a cooked-dish popup. The constructor finds both
 * by id and subscribes to the button once, so every click raises ContinueButtonClicked with
 * whether sharing is wanted. This includes clicks made during the highlighted wait in
 * WaitForClickOnCollectButtonAsync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Utils;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal class ChefCookCollectShareComponent : IChefCookCollectShareComponent
    {
        private readonly CheckBoxNode _shareCheckBox;
        private readonly AbstractButtonNode _collectButton;
        private bool _isShareCheckBoxVisible;

        public ChefCookCollectShareComponent(AbstractNode rootNode)
        {
            _shareCheckBox = rootNode.FindById<CheckBoxNode>("cb_share");
            _collectButton = rootNode.FindById<ButtonNode>("collect_button");

            _collectButton.Clicked += OnContinueButtonClicked;
        }

        /// <summary>
        /// Starts with a no-op handler, so the Invoke in OnContinueButtonClicked works even with no
        /// subscribers.
        /// </summary>
        public event Action<bool> ContinueButtonClicked = _ => { };

        /// <summary>
        /// A checked box counts only while it is shown, so a hidden box that stayed checked yields
        /// false.
        /// </summary>
        private bool NeedToShare => _isShareCheckBoxVisible && _shareCheckBox.Checked;

        public void SetCollectButtonState(bool enabled)
        {
            _collectButton.WidgetState = enabled ? WidgetState.Normal : WidgetState.Disabled;
        }

        public void SetCheckBoxState(bool isChecked)
        {
            _shareCheckBox.Checked = isChecked;
        }

        public void SetCheckBoxVisibility(bool isVisible)
        {
            _isShareCheckBoxVisible = isVisible;
            _shareCheckBox.ToState(_isShareCheckBoxVisible ? "up" : "invisible");
        }

        private void OnContinueButtonClicked()
        {
            ContinueButtonClicked.Invoke(NeedToShare);
        }

        /// <summary>
        /// Highlights both widgets and runs action on a click, then waits for the next Clicked
        /// event with the token passed along. Leaving the using blocks removes the highlight and
        /// the handler.
        /// </summary>
        public async Task WaitForClickOnCollectButtonAsync(DedicatedRenderNode dedicatedRenderer, Action action, CancellationToken token)
        {
            using (dedicatedRenderer.HighlightWidgets(_collectButton, _shareCheckBox))
            using (EventUtils.RegisterClickHandler(_collectButton, action))
            {
                await TaskUtils.FromEvent(_ => _collectButton.Clicked += _, _ => _collectButton.Clicked -= _, token);
            }
        }
    }
}
