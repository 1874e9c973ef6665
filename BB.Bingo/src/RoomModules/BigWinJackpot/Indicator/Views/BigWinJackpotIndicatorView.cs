/*
 * Drives the jackpot indicator widget: mode and activity states, the digit reels, the comma, spin
 * highlights, the maxed-out banner and the info button. Each digit slot has a value node showing
 * the current digit and a lower node for the neighbouring digit. Rolling moves both nodes by the
 * digit height, and a finished roll back swaps the two arrays' entries so the visible node is
 * always the one in _valueNodes. Slot 0 is the rightmost digit. SetJackpotValue must run before
 * UpdateJackpotValue, because it sets the digit count that the update extends.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils.Extenstion;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views
{
    internal class BigWinJackpotIndicatorView : UiControl, IBigWinJackpotIndicatorView
    {
        /// <summary>
        /// Spin control slot for the comma, which is switched together with reel 3 (the thousands
        /// digit), so there must be at least six spin controls.
        /// </summary>
        private const int CommaIndex = 5;

        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action InfoButtonClicked = () => { };
        public event Action FlipFinished = () => { };
        public event Action InfoButtonBounceAnimationIsReady = () => { };
        public event Action InfoButtonBounceAnimationCompleted = () => { };

        private readonly ControlNode _badgeControl;
        private readonly IControlComponentHolder _modeControl;
        private readonly IControlComponentHolder _activityControl;
        private readonly IControlComponentHolder[] _spinAnimationControls;
        private readonly IControlComponentHolder _maxedOutControl;
        private readonly AbstractTextRendererNode[] _valueNodes;
        private readonly AbstractTextRendererNode[] _lowerNodes;
        private readonly AbstractTextRendererNode _commaSeparator;
        private readonly ContainerNode _infoButtonHolder;
        /// <summary>
        /// Height of one digit, taken from the first value node. Every reel and comma offset is a
        /// multiple of it.
        /// </summary>
        private readonly float _digitHeight;
        
        private readonly IControlComponentHolder _infoButtonStates;

        /// <summary>
        /// Slot index of the leftmost digit on show, that is, the digit count minus one.
        /// </summary>
        private int _maxActiveReelIndex;

        public BigWinJackpotIndicatorView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _badgeControl = _rootNode.FindById<ControlNode>("badge");
            _modeControl = _rootNode.FindById<IControlComponentHolder>("mode_states");
            _activityControl = _rootNode.FindById<IControlComponentHolder>("activity_states");
            _spinAnimationControls = _rootNode.FindByIndexFormat<IControlComponentHolder>("spinning_anim_{0}").ToArray();
            _maxedOutControl = rootNode.FindById<IControlComponentHolder>("maxed_out");
            _valueNodes = _rootNode.FindByIndexFormat<AbstractTextRendererNode>("number_rank_{0}").ToArray();
            _lowerNodes = _rootNode.FindByIndexFormat<AbstractTextRendererNode>("number_rank_{0}_lower").ToArray();
            _commaSeparator = rootNode.FindById<AbstractTextRendererNode>("jp_comma_txt");
            // First throws if no number_rank nodes were found.
            _digitHeight = _valueNodes.First().TextRenderer.Size.Height;
            _infoButtonHolder = _rootNode.FindById<ContainerNode>("info_ph");
            _infoButtonStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("info_button_container");
            _rootNode.FindById<ButtonNode>("info_button").Clicked += OnInfoButtonClicked;

            _badgeControl.AddEventHandler("flip_on", _ => OnFlipFinished());
            _badgeControl.AddEventHandler("jackpot_state_completed", _ => InfoButtonBounceAnimationIsReady.Invoke());
            _badgeControl.AddEventHandler("info_button_bounce_completed", _ => InfoButtonBounceAnimationCompleted.Invoke());

            FramePulse = _rootNode.GetFramePulse();
        }

        public IFramePulse FramePulse { get; }

        public void Show()
        {
            _badgeControl.ToState("show");
        }

        public Task HideAsync()
        {
            return _badgeControl.ToStateAsync("hide");
        }

        public void SetState(BigWinJackpotIndicatorStateModel state)
        {
            ToState(state.ModeId);

            SetActiveState(state.Active);
        }

        public void SetTransitionState(BigWinJackpotIndicatorStateModel fromState, BigWinJackpotIndicatorStateModel toState)
        {
            ToState(fromState.ModeId, toState.ModeId);

            SetActiveState(toState.Active);
        }

        public void SetJackpotValue(int value)
        {
            ClearNodes();

            var valueString = value.ToString();
            _maxActiveReelIndex = valueString.Length - 1;

            // The string is read most significant digit first, so it fills the slots from the top:
            // for 1234 the max index is 3, slot 3 gets '1' and slot 0 gets '4'.
            for (var index = 0; index <= _maxActiveReelIndex; index++)
            {
                _valueNodes[_maxActiveReelIndex - index].SetText(valueString[index].ToString());
            }
            // The comma rests at 0 with four or more digits. Otherwise it sits one digit height
            // away, the same offset HideComma uses.
            _commaSeparator.TransformModel.PositionY = _maxActiveReelIndex > 2 ? 0 : _digitHeight;
        }
        
        public void UpdateJackpotValue(BigWinJackpotIndicatorReelsModel reelsModel)
        {
            foreach (var reelModel in reelsModel.ActiveReelModels)
            {
                SetReelValue(reelModel);
            }
            
            foreach (var reelModel in reelsModel.InactiveReelModels)
            {
                SetReelValue(reelModel);
            }
            
            // When the list holds more active reels than digits on show, as when 999 rolls toward
            // 1000 and reel 3 joins with value 0, the node above the top digit is blanked. The
            // digit count grows only once the list entry at that position holds a value above 1.
            if (reelsModel.ActiveReelModels.Count > _maxActiveReelIndex + 1)
            {
                _valueNodes[_maxActiveReelIndex + 1].SetText(string.Empty);
                if (reelsModel.ActiveReelModels[_maxActiveReelIndex + 1].Value > 1)
                {
                    _maxActiveReelIndex++;
                }
            }

            if (reelsModel.CommaAnimationPosition != null)
            {
                // Position 0 maps to the hidden offset of one digit height and 1 maps to the
                // resting 0; for example, 0.25 gives 0.75 of a digit height.
                _commaSeparator.TransformModel.PositionY = _digitHeight * (1 - reelsModel.CommaAnimationPosition.Value);
            }
        }

        public Vector2D GetInfoButtonWorldPosition() => _infoButtonHolder.CalculateLocalToWorld(Vector2D.Zero);

        /// <summary>
        /// Rolls one reel back to the previous digit, or to a blank. The value node moves from 0 to
        /// one digit height while the lower node arrives from minus one digit height at 0, over
        /// 1000 / rate, so a rate of 2 halves the time. The value node must hold a digit, because
        /// int.Parse throws on empty text.
        /// </summary>
        public async Task AnimateReelBackAsync(float rate, int reelIndex, ReelBackAnimationType animationType, CancellationToken cancellationToken)
        {
            var animator = new Animator(_badgeControl.FramePulse);

            var upperNode = _valueNodes[reelIndex];
            var lowerNode = _lowerNodes[reelIndex];
            
            var startValue = int.Parse(upperNode.GetText());
            lowerNode.SetText(animationType == ReelBackAnimationType.DecreasingDigits ? DecrimentDigitValue(startValue).ToString() : string.Empty);

            animator.LinearInterpolation(1000 / rate,
                -_digitHeight,
                0f,
                t =>
                {
                    upperNode.TransformModel.PositionY = _digitHeight + t;
                    lowerNode.TransformModel.PositionY = t;
                },
                position => 
                {
                    // Cancellation is checked on each interpolation step and ends the animator
                    // early.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        animator.End();
                        return 0;
                    }

                    return position;
                });

            await animator.AnimateAsync();

            // Only a finished roll swaps the nodes. The lower node, now at 0, becomes the value
            // node, and the old one at one digit height becomes the lower node, which matches the
            // rest positions ClearNodes sets.
            if (!cancellationToken.IsCancellationRequested)
            {
                SwapDigits(reelIndex);
            }
        }

        public void ShowWinAnimation(int mode)
        {
            _modeControl.ToState($"mode_{mode}_win_anim");
        }
        
        public void ShowSpinAnimation(int reelIndex)
        {
            _spinAnimationControls[reelIndex].ToState("show_spin");
            if (reelIndex == 3)
            {
                _spinAnimationControls[CommaIndex].ToState("show_spin");
            }
        }

        public void HideSpinAnimation(int reelIndex)
        {
            _spinAnimationControls[reelIndex].ToState("hide_spin");
            if (reelIndex == 3)
            {
                _spinAnimationControls[CommaIndex].ToState("hide_spin");
            }
        }

        public void DisableSpinAnimation(int reelIndex)
        {
            _spinAnimationControls[reelIndex].ToState("default");
            if (reelIndex == 3)
            {
                _spinAnimationControls[CommaIndex].ToState("default");    
            }
        }

        public void Flip()
        {
            _modeControl.ToState("flip");
        }

        /// <summary>
        /// A null state is rejected with InvalidOperationException instead of falling back to some
        /// mode.
        /// </summary>
        public void FlipBackToState(BigWinJackpotIndicatorStateModel state)
        {
            if (state == null)
            {
                throw new InvalidOperationException("No state to flip back to");
            }
            _modeControl.ToState($"flip_back_to_mode_{state.ModeId}");
        }

        public void SetActiveState(bool isActive)
        {
            _activityControl.ToState(isActive ? "active" : "inactive");
        }

        public void HideComma()
        {
            _commaSeparator.TransformModel.PositionY = _digitHeight;
        }

        /// <summary>
        /// Slides the comma from minus one digit height to 0 over 1000 / rate. The token is only
        /// read after the animation ends, and if it was cancelled the comma goes back to its hidden
        /// offset.
        /// </summary>
        public async Task ShowCommaAsync(float rate, CancellationToken token)
        {
            var animator = new Animator(_badgeControl.FramePulse);

            animator.LinearInterpolation(1000 / rate, -_digitHeight, 0, t =>
            {
                _commaSeparator.TransformModel.PositionY = t;
            });

            await animator.AnimateAsync();

            if (token.IsCancellationRequested)
            {
                _commaSeparator.TransformModel.PositionY = _digitHeight;
            }
        }

        public void ShowMaxedOut()
        {
            _maxedOutControl.ToState("slidedown");
        }

        public void HideMaxedOut()
        {
            _maxedOutControl.ToState("none");
        }

        public void HideMaxedOutAnimated()
        {
            _maxedOutControl.ToState("slideup");
        }

        public void ShowInfoButtonBounce()
        {
            _infoButtonStates.ToState("bounce");
        }

        public void StopInfoButtonBounceAnimation()
        {
            _infoButtonStates.ToState("static");
        }

        /// <summary>
        /// Places a rolling reel. The value node shows the digit at minus height times progress,
        /// and the lower node shows the next digit (9 wraps to 0) at height times (1 - progress).
        /// At progress 0.25 they sit at -0.25 and 0.75 digit heights.
        /// </summary>
        private void SetReelValue(ReelModel reelModel)
        {
            var lowerNode = _lowerNodes[reelModel.Index];
            var valueNode = _valueNodes[reelModel.Index];
            
            lowerNode.SetText(IncrementDigitValue(reelModel.Value).ToString());
            lowerNode.TransformModel.PositionY = _digitHeight * (1 - reelModel.Progress);
            valueNode.SetText(reelModel.Value.ToString());
            valueNode.TransformModel.PositionY = -_digitHeight * reelModel.Progress;
        }
        
        private static int IncrementDigitValue(int currentValue)
        {
            return currentValue == 9 ? 0 : ++currentValue;
        }
        
        /// <summary>
        /// Previous digit, with 0 wrapping to 9, used for rolling backwards.
        /// </summary>
        private static int DecrimentDigitValue(int currentValue)
        {
            return currentValue == 0 ? 9 : --currentValue;
        }

        private void ToState(int mode)
        {
            _modeControl.ToState($"mode_{mode}");
        }

        private void ToState(int fromMode, int toMode)
        {
            _modeControl.ToState($"mode_from_{fromMode}_to_{toMode}");
        }
        
        /// <summary>
        /// Swapping the array entries rather than the texts keeps the node now at rest in
        /// _valueNodes, so later reads of the current digit find it.
        /// </summary>
        private void SwapDigits(int reelIndex)
        {
            var tempNode = _valueNodes[reelIndex];
            _valueNodes[reelIndex] = _lowerNodes[reelIndex];
            _lowerNodes[reelIndex] = tempNode;
        }
        
        private void OnInfoButtonClicked()
        {
            InfoButtonClicked();
        }

        private void OnFlipFinished()
        {
            FlipFinished();
        }
        
        /// <summary>
        /// Resets every slot to rest: value nodes become blank at 0 and lower nodes sit one digit
        /// height away. Lower node texts are left as they are, and _lowerNodes must be at least as
        /// long as _valueNodes.
        /// </summary>
        private void ClearNodes()
        {
            for (var index = _valueNodes.Length - 1; index >= 0 ; index--)
            {
                var valueNode = _valueNodes[index];
                var lowerNode = _lowerNodes[index];
                
                valueNode.TransformModel.PositionY = 0;
                valueNode.SetText(string.Empty);
                lowerNode.TransformModel.PositionY = _digitHeight;
            }
        }
    }
}
