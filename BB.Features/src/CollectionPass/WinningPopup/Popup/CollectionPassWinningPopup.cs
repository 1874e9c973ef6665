/*
 * Popup view that resolves its buttons, text nodes and state holders by id once, in the
 * constructor. Each of the three action buttons closes the popup with its own result through
 * DoClose. The tutorial button only raises TutorialButtonClicked and leaves the popup open. Once
 * SetDuration starts the countdown, each Updated event rewrites the timer text. When the countdown
 * stops, the popup closes as UseLater. Show and hide are state transitions of the popup_states
 * holder. Disposal detaches every handler and stops the countdown.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;
using BB.Features.Utils;

namespace BB.Features.CollectionPass.WinningPopup.Popup
{
    public class CollectionPassWinningPopup : Popup<CollectionPassWinningPopupResult>, ICollectionPassWinningPopup, IContentViewWithResult<CollectionPassWinningPopupResult>, IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable, BB.Controllers.ICancallable, BB.Features.Utils.Showing.Views.IShowablePopup, BB.Features.Utils.Showing.Views.IHidablePopup
    {
        public event Action TutorialButtonClicked = delegate
        {
        };

        private readonly AbstractButtonNode _useNowButton;

        private readonly AbstractButtonNode _useLaterButton;

        private readonly AbstractButtonNode _collectButton;

        private readonly AbstractButtonNode _showTutorialButton;

        private readonly AbstractTextRendererNode _timerNode;

        private readonly AbstractTextRendererNode _amountNode;

        private readonly IControlComponentHolder _popupStates;

        private readonly IControlComponentHolder _buttonsStates;

        private Countdown _countdown;

        public CollectionPassWinningPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The node lookups happen once; the readonly fields then refer to these nodes for the
            // popup's whole life.
            _useNowButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_use_now");
            _useLaterButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_use_later");
            _collectButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect");
            _showTutorialButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("collection_pass_rules_btn");
            _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _timerNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_time");
            _amountNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_amount");
            _buttonsStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("button_states");
            _useLaterButton.Clicked += OnUseLaterButtonClick;
            _useNowButton.Clicked += OnUseNowButtonClick;
            _collectButton.Clicked += OnCollectButtonClick;
            _showTutorialButton.Clicked += OnShowTutorialButtonClick;
            IgnoreBackButton();
        }

        public Task ShowAsync()
        {
            // Completes when the popup_states holder finishes moving to its "show" state;
            // HideAsync does the same with "hide".
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        public void SetCollectionPassAmount(int collectionPassAmount)
        {
            _amountNode.SetText(collectionPassAmount.ToString());
        }

        public void SetDuration(TimeSpan duration)
        {
            // The countdown is created only here, so the timer text stays unset until the first
            // Updated event after this call.
            StartCountdown(duration);
        }

        public void SetButtonsMode(bool isOnlyCollectMode)
        {
            // true selects the "one" button state and false selects "two".
            _buttonsStates.ToState(isOnlyCollectMode ? "one" : "two");
        }

        protected override void OnDispose()
        {
            _useLaterButton.Clicked -= OnUseLaterButtonClick;
            _useNowButton.Clicked -= OnUseNowButtonClick;
            _collectButton.Clicked -= OnCollectButtonClick;
            _showTutorialButton.Clicked -= OnShowTutorialButtonClick;
            // The countdown is stopped before base disposal so its handlers can no longer write to
            // nodes that are being torn down.
            StopCountdown();
            base.OnDispose();
        }

        private void OnTimerStopped(TimeSpan timeSpan)
        {
            // The countdown is stopped and cleared before closing, so its handlers are detached. A
            // later OnDispose then finds _countdown null and skips the teardown. Expiry is
            // reported as UseLater.
            StopCountdown();
            OnUseLaterButtonClick();
        }

        private void OnTimerUpdated(TimeSpan timeSpan)
        {
            // Negative remaining times are skipped, so the text never shows below zero; exactly
            // zero is still written.
            if (!(timeSpan.TotalSeconds < 0.0))
            {
                _timerNode.SetText(timeSpan.ToCountdown());
            }
        }

        private void OnUseLaterButtonClick()
        {
            DoClose(CollectionPassWinningPopupResult.UseLater);
        }

        private void OnUseNowButtonClick()
        {
            DoClose(CollectionPassWinningPopupResult.UseNow);
        }

        private void OnCollectButtonClick()
        {
            DoClose(CollectionPassWinningPopupResult.Collect);
        }

        private void OnShowTutorialButtonClick()
        {
            // The popup is not closed here; the command handles the event by showing the tutorial
            // over it.
            TutorialButtonClicked();
        }

        private void StartCountdown(TimeSpan duration)
        {
            // The countdown is driven by the frame pulse of this popup's root node.
            _countdown = new Countdown(_rootNode.GetFramePulse(), 1000f, 1000f);
            _countdown.Updated += OnTimerUpdated;
            _countdown.Stopped += OnTimerStopped;
            _countdown.Start(duration);
        }

        private void StopCountdown()
        {
            // The null check lets StopCountdown run before any SetDuration call, and again after a
            // stop, without effect.
            if (_countdown != null)
            {
                _countdown.Updated -= OnTimerUpdated;
                _countdown.Stopped -= OnTimerStopped;
                _countdown.Stop();
                _countdown.Dispose();
                _countdown = null;
            }
        }
    }
}
