/*
 * Shows one balloon flying along a route, the flight being a progress bar animated to its maximum
 * over the given duration. An item view placed in the balloon placeholder is shown at the start
 * and hidden at the end, and progress thresholds show and later hide a tutorial pointer. Button
 * clicks are forwarded through Clicked; blowing up or hiding the balloon disables the button and
 * cancels the running flight via the token generator.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Balloons.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using MathHelper = Monosyne.Utils.MathHelper;

namespace BB.Bingo.RoomModules.Balloons.Round.Views
{
    internal class BalloonsRouteView : UiControl, IBalloonsRouteView
    {
        /// <summary>
        /// Starts with an empty handler so the button's Invoke never hits a null event.
        /// </summary>
        public event Action Clicked = () => { };

        private readonly ProgressBarNode _progressBar;
        private readonly ContainerNode _itemPlaceholder;
        private readonly IControlComponentHolder _pointerStates;
        private readonly AbstractButtonNode _button;

        /// <summary>
        /// Supplies the flight's token so FreezeBalloon can cancel the current flight without
        /// touching the caller's token.
        /// </summary>
        private readonly CancellationTokenGenerator _cancellationTokenGenerator;

        private IBalloonsItemView _itemView;
        private bool _isPointerEnabled;
        private float _pointerShowAnimationValue;
        private float _pointerHideAnimationValue;

        public BalloonsRouteView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            _itemPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("balloon_ph");
            _pointerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pointer_states");
            _button = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_balloon");
            _button.Clicked += () => Clicked.Invoke();

            _cancellationTokenGenerator = new CancellationTokenGenerator();
        }

        /// <summary>
        /// Must be called before LaunchBalloonAsync, BlowUpBalloonAsync or HideBalloon, which all
        /// use _itemView.
        /// </summary>
        public void SetupView(IBalloonsItemView itemView)
        {
            _itemView = itemView;
            _itemPlaceholder.AddChild(itemView);
        }

        /// <summary>
        /// Both thresholds are compared with the progress bar value; with a maximum of 1, a bar
        /// starting at 0, show 0.3 and hide 0.9, the pointer appears at 30 percent of the flight
        /// and starts hiding at 90 percent.
        /// </summary>
        public void SetupPointer(bool isPointerEnabled, float pointerShowAnimationValue, float pointerHideAnimationValue)
        {
            _isPointerEnabled = isPointerEnabled;
            _pointerShowAnimationValue = pointerShowAnimationValue;
            _pointerHideAnimationValue = pointerHideAnimationValue;
        }

        public async Task LaunchBalloonAsync(int flyDurationMs, CancellationToken token)
        {
            // A new token is taken for each flight, and FreezeBalloon cancels it through the
            // generator.
            var token1 = _cancellationTokenGenerator.Regenerate(token);
            using (EventUtils.RegisterEventHandler<float>(a => _progressBar.ValueChange += a,
                       a => _progressBar.ValueChange -= a,
                       ShowPointerAnimation, v => v >= _pointerShowAnimationValue))
            using (EventUtils.RegisterEventHandler<float>(a => _progressBar.ValueChange += a,
                       a => _progressBar.ValueChange -= a,
                       _ => HidePointerAnimation(withAnim: true), v => v >= _pointerHideAnimationValue))
            {
                await new Sequence(
                    new FuncIntervalAction(() => _itemView.Show(), true),
                    new AnimateProgressBarValueAction(_progressBar, _progressBar.Numeric.Max, flyDurationMs,
                        MathHelper.LinearFloatInterpolationDelegate),
                    new FuncIntervalAction(() => _itemView.Hide(), true))
                    .StartActionAsync(_progressBar.FramePulse, token1);
            }
        }

        /// <summary>
        /// Plays the blow-up, then freezes the balloon so its flight token is cancelled and the
        /// button disabled, then plays the reward animation.
        /// </summary>
        public Task BlowUpBalloonAsync(CancellationToken token) => new Sequence(
            _itemView.GetBlowUpAction(),
            new FuncAction(FreezeBalloon, true),
            _itemView.GetShowRewardAction())
            .StartActionAsync(_itemView.FramePulse, token);

        public void HideBalloon()
        {
            HidePointerAnimation(withAnim: false);
            FreezeBalloon();
            _itemView.Hide(true);
        }

        public void HideBalloonPointer() => HidePointerAnimation(withAnim: true);

        protected override void OnDispose()
        {
            base.OnDispose();
            _cancellationTokenGenerator.Dispose();
        }

        private void FreezeBalloon()
        {
            _button.Disabled = true;
            _cancellationTokenGenerator.CancelToken();
        }

        private void ShowPointerAnimation(float progressValue)
        {
            if (_isPointerEnabled)
                _pointerStates.ToState("show");
        }

        /// <summary>
        /// Also turns the pointer off for good, so once hidden no later threshold crossing can show
        /// it again; withAnim picks hide over the instant default state.
        /// </summary>
        private void HidePointerAnimation(bool withAnim)
        {
            if (_isPointerEnabled)
            {
                _pointerStates.ToState(withAnim ? "hide" : "default");
                _isPointerEnabled = false;
            }
        }
    }
}
