/*
 * Tooltip with a button. AsWellDone, AsAwesome and AsButWait pick its text state and can be
 * chained before showing. Its outcome comes through Result. Each hide completes the current
 * completion source with true if the button was clicked since the last show and false otherwise,
 * then replaces the source. ShowAsync hides the tooltip on its own once the text states reach a
 * hide state.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views
{
    [SceneResource(@"builtin/hud/tooltips", @"tooltip_with_button.object")]
    public class StarsFirstTimeUserExperienceTooltip : OneWayTooltip, IStarsFirstTimeUserExperienceTooltip
    {
        private readonly IControlComponentHolder _textStates;
        private readonly AbstractButtonNode _tooltipButton;
        private TaskCompletionSource<bool> _completion;
        private bool _result;

        public StarsFirstTimeUserExperienceTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            _textStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("text_states");
            _tooltipButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("tooltip_button");
            _tooltipButton.Clicked += OnButtonClicked;
            _completion = new TaskCompletionSource<bool>();
            ForceAcceptOnHide = true;
        }

        /// <summary>
        /// Read this before the tooltip hides, because after OnHide the property returns the next
        /// task, which is still pending.
        /// </summary>
        public Task<bool> Result => _completion.Task;

        public IStarsFirstTimeUserExperienceTooltip AsWellDone()
        {
            _textStates.ToState("well_done");
            return this;
        }

        public IStarsFirstTimeUserExperienceTooltip AsAwesome()
        {
            _textStates.ToState("awesome");
            return this;
        }

        public IStarsFirstTimeUserExperienceTooltip AsButWait()
        {
            _textStates.ToState("but_wait");
            return this;
        }

        public async Task ShowAsync(ContainerNode node)
        {
            Show(node);
            await _textStates.WaitForStateAsync("hide", WaitForStateCondition.Exists);
            Hide();
        }

        protected override void OnShow()
        {
            // Reset on every show, so a click from an earlier showing does not carry over.
            _result = false;
            base.OnShow();
        }

        protected override void OnHide()
        {
            _completion.SetResult(_result);
            // A fresh source is needed because a completed one cannot be completed again at the
            // next hide.
            _completion = new TaskCompletionSource<bool>();
            base.OnHide();
        }

        protected override void OnDispose()
        {
            _tooltipButton.Clicked -= OnButtonClicked;
            base.OnDispose();
        }

        protected override Rectangle GetBoundingRect()
        {
            return _rootNode.BoundingRect;
        }

        private void OnButtonClicked()
        {
            // Set before Hide, so OnHide completes Result with true.
            _result = true;
            Hide();
        }
    }
}
