/*
 * Drives the hint widget of a level: the hint counter text, the container's state machine and the
 * button that shows or hides. The balance, the enabled flag and the warning flag together choose
 * the container state in ChangeWidgetState. SetupHints shows the button only for a positive
 * balance. SetBalance applies a balance at once, while UpdateBalanceAsync animates increases.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.ActionUtils;
using static BB.MonosyneExt.TypeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;
using static Monosyne.Utils.MathHelper;


namespace BB.Features.HiddenObjects.Minigame.Level.Components
{
    internal class HiddenObjectsHintsComponent : IHiddenObjectsHintsComponent
    {
        private readonly IControlComponentHolder   _hintContainerStates;
        private readonly IControlComponentHolder   _hintButtonStates;
        private readonly AbstractTextRendererNode  _hintsTextNode;
        private readonly AbstractButtonNode        _hintButtonNode;
        private          int                       _balance;
        private          bool                      _isWarningOn;
        private          bool                      _enabled;

        public HiddenObjectsHintsComponent(AbstractNode rootNode)
        {
            _hintContainerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("hint_container");
            _hintButtonStates    = rootNode.FindByIdAndVerify<IControlComponentHolder>("hint_active");
            _hintsTextNode       = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_hints");
            _hintButtonNode      = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_hint");
            // Button clicks are re-raised as this component's Clicked event. Its empty default
            // handler lets it fire with no subscribers.
            _hintButtonNode.Clicked += () => Clicked();
        }

        public event Action Clicked = delegate {};

        /// <summary>
        /// Waits for the "use" state, then works out the resting state again from the current
        /// flags, so the widget settles into "idle", "warning" or "idle_static".
        /// </summary>
        public AbstractAction GetUseAction()
        {
            return new Sequence(_hintContainerStates.ChangeStateAndWait("use"),
                                new FuncAction(ChangeWidgetState));
        }

        public void SetBalance(int balance)
        {
            _balance = balance;
            _hintsTextNode.SetText(_balance.ToCommaSeparatedString());
            SetupHints();
        }

        public void ShowWarning()
        {
            // The flag is only ever set to true here. After that, every enabled state with a
            // positive balance resolves to "warning".
            _isWarningOn = true;
            ChangeWidgetState();
        }

        public void Enable()
        {
            _enabled = true;
            _hintButtonNode.Disabled = false;
            // "intro" plays only when hints are available. With a zero balance the widget goes
            // straight to the static look.
            _hintContainerStates.ToState(_balance > 0 ? "intro" : "idle_static");
        }

        public void Disable()
        {
            _enabled = false;
            _hintButtonNode.Disabled = true;
            ChangeWidgetState();
        }

        public Task UpdateBalanceAsync(int oldValue, int newValue, CancellationToken token)
        {
            // Only increases are animated. A drop or an unchanged value is applied at once through
            // SetBalance, and a completed task is returned.
            if (newValue > oldValue)
            {
                // The field is updated before the animation, so state checks made meanwhile
                // already see the new value. Example: going from 3 to 5 counts the label 3, 4, 5
                // over the length of the "update" state, formatted "#,0". It then plays
                // "update_anim" and finally shows or hides the button.
                _balance = newValue;
                var state = _hintContainerStates.ChangeStateAndWait("update");
                var sequence = new Sequence(new Parallel(state, new AnimateTextLabelIntValueAction(_hintsTextNode, oldValue, newValue, state.DurationInMilliseconds,
                                                                                                   LinearIntInterpolationDelegate, format: "#,0")),
                                            _hintContainerStates.ChangeStateAndWait("update_anim"),
                                            new FuncAction(SetupHints));
                // Runs on the container's frame pulse, with the caller's token passed through.
                return sequence.StartActionAsync(_hintContainerStates.FramePulse, token);
            }
            
            SetBalance(newValue);
            return Task.CompletedTask;
        }

        private void ChangeWidgetState()
        {
            // Enabled with a positive balance gives "warning" or "idle", depending on the warning
            // flag. Anything else gives "idle_static".
            string GetWidgetState()
            {
                if (_enabled && _balance > 0)
                {
                    return _isWarningOn ? "warning" : "idle";
                }
                return "idle_static";
            }

            _hintContainerStates.ToState(GetWidgetState());
        }

        private void SetupHints()
        {
            _hintButtonStates.ToState(_balance > 0 ? "show" : "hide");
        }
    }
}
