/*
 * Shared base for the win popups. It resolves the collect button, share checkbox and popup state
 * holder, and wraps the reward container in a RewardsComponent. Show enters
 * "congratulations_show", and WaitUntilCongratulationsHidAsync waits for a collect click and then
 * plays "congratulations_hide". The hide methods move PopupStates to their closing states.
 * Subclasses use the protected PopupStates holder to add their own states.
 */
using Core.Utils;
using BB.Assets;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Blast.Common.Minigame.Win.Views
{
    internal abstract class BlastBlastWinPopupViewBase : Popup<Unit>, IBlastBlastWinPopupView
    {
        private readonly IControlComponentHolder _shareStates;
        private readonly AbstractButtonNode _roundCollectButtonNode;
        private readonly WidgetNode _shareNode;
        /// <summary>
        /// Protected so subclasses can drive their own states on the same holder.
        /// </summary>
        protected readonly IControlComponentHolder PopupStates;

        protected BlastBlastWinPopupViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _shareStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("collect_share_cont");
            _roundCollectButtonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect");
            _shareNode = rootNode.FindByIdAndVerify<WidgetNode>("cb_share");
            PopupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            RewardsComponent = new RewardsComponent(_rootNode.FindByIdAndVerify<AbstractNode>("round_reward_cont"));

            // The back button is ignored, so leaving this popup goes through the collect flow
            // awaited below.
            IgnoreBackButton();
            // The Enter key is bound to collect only when the keyboard settings ask for it.
            _roundCollectButtonNode.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

        }

        public bool IsShareChecked
        {
            get { return _shareNode.Checked; }
        }

        public IRewardsComponent RewardsComponent { get; }

        public void SetShareVisibility(bool isVisible)
        {
            _shareStates.ToState(isVisible ? "collect_share" : "collect");
        }

        public void Show()
        {
            PopupStates.ToState("congratulations_show");
        }

        public async Task WaitUntilCongratulationsHidAsync(CancellationToken cancellationToken)
        {
            // The two delegates attach and detach the awaiting handler on the collect button's
            // Clicked event, and the cancellation token is passed along.
            await TaskUtils.FromEventSafe(
                (a) => _roundCollectButtonNode.Clicked += a,
                (a) => _roundCollectButtonNode.Clicked -= a,
                cancellationToken);

            // On cancellation the hide transition is skipped, so the popup stays in its current
            // state.
            if (cancellationToken.IsCancellationRequested) { return; }

            await PopupStates.ToStateAsync("congratulations_hide", (string) null);
        }

        /// <summary>
        /// Returns the state-change task so callers can await the transition.
        /// </summary>
        public Task HideScreenAsync()
        {
            return PopupStates.ToStateAsync("screen_hide", (string) null);
        }

        public Task HideAsync()
        {
            return PopupStates.ToStateAsync("screen_show", (string) null);
        }
    }
}
