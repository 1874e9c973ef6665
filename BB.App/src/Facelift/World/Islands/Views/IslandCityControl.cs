/*
 * Drives one city on the island view by switching named states on its nodes: the city button, its
 * glow, and an info panel holding stars, a key and a padlock. Most actions come in sync and async
 * pairs, and the async forms complete when the state transition or a timed wait ends, so callers
 * can chain animations. Key and star flights run a state animation alongside a position tween that
 * lasts as long as that state. Placeholder positions are converted into another view's content
 * space so callers can animate between views. SetLocked, SetUnlocked and SetDisabled set the
 * button, the panel's visibility and the states together.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils.Tweeners;

namespace BB.App.Facelift.World.Islands.Views
{
    internal sealed class IslandCityControl : IIslandCityControl
    {
        private readonly IIslandView _view;
        private readonly ControlNode _control;
        private readonly ButtonNode _button;
        private readonly ControlNode _glow;
        private readonly ControlNode _info;
        private readonly ControlNode _stars;
        private readonly ControlNode _key;
        private readonly ControlNode _padlock;
        private readonly ContainerNode _keyOriginPlaceholder;
        private readonly ContainerNode _keyDestinationPlaceholder;
        
        
        /// <summary>
        /// index picks the "city_stm_{index}", "city_glow_{index}" and "city_info_{index}" nodes
        /// from the view content. The button, stars, key, padlock and placeholders are then found
        /// inside those nodes, so ids can repeat across cities.
        /// </summary>
        public IslandCityControl(IIslandView view, int index)
        {
            ContainerNode contentNode = view.Content;
            
            _view = view;
            _control = contentNode.FindByIdAndVerify<ControlNode>($"city_stm_{index}");
            _button = _control.FindByIdAndVerify<ButtonNode>("city_btn");
            _glow = contentNode.FindByIdAndVerify<ControlNode>($"city_glow_{index}");
            _info = contentNode.FindByIdAndVerify<ControlNode>($"city_info_{index}");
            _stars = _info.FindByIdAndVerify<ControlNode>("stars_stm");
            _key = _info.FindByIdAndVerify<ControlNode>("key_stm");
            _padlock = _info.FindByIdAndVerify<ControlNode>("padlock_stm");
            _keyOriginPlaceholder = _info.FindByIdAndVerify<ContainerNode>("key_start_ph");
            _keyDestinationPlaceholder = _info.FindByIdAndVerify<ContainerNode>("key_final_ph");

            _button.CalculateBounds(BoundsCalculateOption.SizeAsRectangle);
            // The captured index is passed on, so one subscriber can serve every city and still
            // tell which one was tapped.
            _button.Clicked += () => Clicked(index);
        }


        /// <summary>
        /// Starts as an empty delegate so raising it with no subscribers is harmless.
        /// </summary>
        public event Action<int> Clicked = _ => {};
        
        
        public AbstractNode FocusNode => _button;


        /// <summary>
        /// The position is relative to the given view's content, so a key animation can start in a
        /// different view's coordinates.
        /// </summary>
        public Vector2D GetKeyOrigin(IContentView view)
        {
            return _keyOriginPlaceholder.CalculateRelativePosition(view.Content);
        }
        
        
        public Vector2D GetKeyDestination(IContentView view)
        {
            return _keyDestinationPlaceholder.CalculateRelativePosition(view.Content);
        }
        
        
        public Vector2D GetStarPlaceholderPosition(int index, IContentView view)
        {
            return GetStarPlaceholder(index).CalculateRelativePosition(view.Content);
        }
        

        /// <summary>
        /// The amount is formatted straight into the state name, for example 2 gives "stars_2"; no
        /// range check is done here.
        /// </summary>
        public void SetStarsAmount(int amount)
        {
            _stars.ToState($"stars_{amount}");
        }

        
        public async Task ShowStarAppearanceAsync(int index)
        {
            await _stars.ToStateAsync($"stars_appear_{index}");
        }
        
        
        public void ShowStarAppearance(int index)
        {
            _stars.ToState($"stars_appear_{index}");
        }
        
        
        public void ShowReadyToUnlock()
        {
            _key.ToState("appear");
        }


        /// <summary>
        /// Instead of awaiting the state, this waits the "appear" duration on the key's frame
        /// pulse. The duration is read before the switch and treated as milliseconds.
        /// </summary>
        public Task ShowReadyToUnlockAsync()
        {
            float keyAppearDuration = _key.FindStateDuration("appear");
            _key.ToState("appear");
            return GameTimer.Wait(TimeSpan.FromMilliseconds(keyAppearDuration), _key.FramePulse);
        }


        public float GetKeyMoveDuration() => _key.FindStateDuration("fly_up");


        public Task MoveKeyAsync(Vector2D offset)
        {
            // A negative Y picks "fly_up" and zero or positive picks "fly_down". The tween takes
            // that state's duration, so the motion and the animation end together.
            string keyState = offset.Y < 0f ? "fly_up" : "fly_down";
            float keyMoveDuration = _key.FindStateDuration(keyState);
            
            // The tween runs from the current position to current plus offset. For example, a key
            // at (10, 50) with offset (0, -30) ends at (10, 20) and plays "fly_up".
            MoveFromToPositionAction keyMoveAction = new MoveFromToPositionAction(_key, _key.TransformModel.Position, _key.TransformModel.Position + offset);
            InterpolateIntervalAction<Vector2D> keyMoveInterpolateIntervalAction = keyMoveAction
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Cubic.EaseInOnUnitIntervalDelegate)
                .WithDuration(keyMoveDuration);

            // The state is switched just before the tween starts so both run over the same frames.
            // The returned task completes when the tween finishes.
            _key.ToState(keyState);
            return keyMoveInterpolateIntervalAction.StartActionAsync(_key.FramePulse);
        }
        

        /// <summary>
        /// Reparenting the borrowed star under the placeholder lets the tween start at
        /// Vector2D.Zero in local space. The star is reset to "empty" and the method awaits
        /// "appear". It then flies left when offset.X is negative and right otherwise, and finally
        /// plays "blow_up" without waiting for it.
        /// </summary>
        public async Task MoveStarAsync(int index, Vector2D offset)
        {
            string state = offset.X < 0f ? "fly_left" : "fly_right";
            
            ControlNode starControl = _view.GetStarControl();
            GetStarPlaceholder(index).AddChild(starControl);
            
            starControl.ToState("empty");
            
            float starMoveDuration = starControl.FindStateDuration(state);
            MoveFromToPositionAction starMoveAction = new MoveFromToPositionAction(starControl, Vector2D.Zero, offset);
            InterpolateIntervalAction<Vector2D> starMoveInterpolateIntervalAction = starMoveAction
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Cubic.EaseInOnUnitIntervalDelegate)
                .WithDuration(starMoveDuration);

            await starControl.ToStateAsync("appear");
            starControl.ToState(state);
            await starMoveInterpolateIntervalAction.StartActionAsync(starControl.FramePulse);
            starControl.ToState("blow_up");
        }


        public Task WaitForStarsAmountAsync(int amount)
        {
            return _stars.WaitForStateAsync($"stars_{amount}");
        }


        public Task WaitForReadyToUnlockAsync()
        {
            // The sender node is looked up on each call. The task completes when it fires
            // "run_unlock", not when the key reaches a state.
            ContainerNode keyEventSenderNode = _key.FindByIdAndVerify<ContainerNode>("key_event_sender");
            return keyEventSenderNode.WaitUntilEventTriggeredAsync("run_unlock");
        }


        public Task ShowPadlockAppearanceAsync() => _padlock.ToStateAsync("appear");


        public void ShowPadlockAppearance() => _padlock.ToState("appear");


        public void ShowUnlockKey() => _key.ToState("shown");
        
        
        public void ShowUnlockKeyAppearance() => _key.ToState("show");
        
        
        public void HideUnlockKey() => _key.ToState("empty");

        
        /// <summary>
        /// Unlike SetUnlocked, this also clears the key. Both re-enable the button and show the
        /// info panel, undoing SetDisabled.
        /// </summary>
        public void SetLocked()
        {
            _button.Disabled = false;
            _info.Hidden = false;
            _control.ToState("locked");
            _info.ToState("locked");
            _padlock.ToState("shown");
            _key.ToState("empty");
        }


        public void SetUnlocked()
        {
            _button.Disabled = false;
            _info.Hidden = false;
            _control.ToState("unlocked");
            _info.ToState("unlocked");
            _padlock.ToState("empty");
        }


        /// <summary>
        /// Only the city state, the button and the panel's visibility change; the padlock, key and
        /// info states keep whatever they had.
        /// </summary>
        public void SetDisabled()
        {
            _control.ToState("locked");
            _button.Disabled = true;
            _info.Hidden = true;
        }


        public void ShowHighlight()
        {
            _glow.ToState("show");
        }


        public void HideHighlight()
        {
            _glow.ToState("hide");
        }


        /// <summary>
        /// This uses the separate "hidden" state, not the "hide" transition used by HideHighlight.
        /// </summary>
        public void DisableHighlight()
        {
            _glow.ToState("hidden");
        }


        /// <summary>
        /// The placeholder is looked up on each call, for example index 1 gives "star_1_start_ph".
        /// </summary>
        private ContainerNode GetStarPlaceholder(int index)
        {
            return _info.FindByIdAndVerify<ContainerNode>($"star_{index}_start_ph");
        }
    }
}
