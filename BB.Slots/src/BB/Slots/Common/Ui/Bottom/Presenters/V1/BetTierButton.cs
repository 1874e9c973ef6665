/*
 * Wraps one bet-tier button in the bottom bet tooltip. The constructor looks up its child nodes by
 * id, then the owner pushes bet text, unlock, availability and jackpot eligibility into it, and a
 * click becomes TierSelected carrying the tier index. Availability only gates the click and the
 * up/dim look, while unlocking hides and disables the whole button. Eligibility drives both the
 * jackpot label and the touch area, which is re-read from a layout rectangle after each state
 * change. Dispose detaches the click handler, so the owner calls it before dropping the button.
 */
namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    using System;
    using System.Collections.Generic;
    using BB.Assets;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using global::BB.Slots.Common.Networking.Dto.Machine;
    using global::BB.Slots.Common.Views;
    using global::BB.Slots.Common.Views.Bottom.V1;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using JetBrains.Annotations;
    internal class BetTierButton : IDisposable
    {
        /// <summary>
        /// Starts with an empty handler so raising it needs no null check.
        /// </summary>
        public event Action<int> TierSelected = _ => { };
        [NotNull]
        public readonly ButtonNode Button;
        private readonly int _index;
        [CanBeNull]
        private readonly ContainerNode _customInstructionContainer;
        [NotNull]
        private readonly List<BitmapTextNode> _texts;
        [NotNull]
        private readonly ControlNode _eligibilityNode;
        [NotNull]
        private readonly ControlNode _boundsControl;
        [NotNull]
        private readonly AbstractNode _boundsSource;
        [CanBeNull]
        private readonly ControlNode _customInstruction;
        [NotNull]
        private readonly ControlNode _badgeControl;
        [NotNull]
        private readonly ContainerNode _badgeContainer;
        /// <summary>
        /// Set only by SetAvailable and false until then, so clicks before the first availability
        /// check are ignored.
        /// </summary>
        private bool _isAvailable;
        public BetTierButton(int index,
            [NotNull] ContainerNode container)
        {
            _index = index;
            Button = container.FindById<ButtonNode>("btn_tier");
            _eligibilityNode = Button.FindById<ControlNode>("jackpot");
            // Several text nodes may share this id; SetBetText writes the same string into each of
            // them.
            _texts = Button.FindAllById<BitmapTextNode>("tf_bet");
            _boundsControl = Button.FindById<ControlNode>("bounding_rect");
            _boundsSource = _boundsControl.FindById("rect_source");
            // Looked up on the outer container rather than the button, and may be absent; then no
            // custom instruction can be attached.
            _customInstruction = container.FindById<ControlNode>("instruction_cont");
            _badgeControl = Button.FindById<ControlNode>("badge_cont");
            _badgeContainer = _badgeControl.FindById<ContainerNode>("badge");
            if (_customInstruction != null)
            {
                _customInstructionContainer = _customInstruction.FindById<ContainerNode>("custom_bet_instruction");
            }

            Button.Clicked += DoClick;
        }

        public void SetBadge([NotNull] ICustomBetBadgeView badgeView, int index)
        {
            _badgeContainer.AddChild(badgeView);
            badgeView.SetBadge(index);
            // The badge node switches to its shown state only once a badge view has been attached.
            _badgeControl.ToState("show");
        }

        public void SetBetText([NotNull] string bet)
        {
            foreach (var text in _texts)
            {
                text.SetText(bet);
            }
        }

        public void SetAvailable(bool isAvailable)
        {
            _isAvailable = isAvailable;
            // A tier the balance can't cover stays clickable but is drawn dimmed, and DoClick
            // drops its clicks.
            Button.ToState(isAvailable ? "up" : "dim");
        }

        public void SetUnlocked(bool isUnlocked)
        {
            // Locked tiers are both hidden and disabled; the presenter's ToggleButtons can later
            // clear Disabled, but they stay invisible.
            Button.Disabled = !isUnlocked;
            Button.Visible = isUnlocked;
            if (_customInstruction != null)
            {
                _customInstruction.ToState(isUnlocked ? "show" : "default");
            }
        }

        public void SetEligibility(bool isJackpot, [NotNull] JackpotEligibility eligibility)
        {
            var stateName = GetStateName(isJackpot, eligibility);
            ChangeEligibilityLabel(stateName);
            SetTouchArea(stateName);
        }

        public bool TrySetCustomInstruction([NotNull] ICustomBetInstructionView instruction)
        {
            if (_customInstructionContainer != null)
            {
                _customInstructionContainer.AddChild(instruction);
                return true;
            }

            // False tells the caller nobody took the view, so the caller keeps ownership and must
            // dispose it.
            return false;
        }

        private void ChangeEligibilityLabel(string stateName)
        {
            foreach (ControlNode node in _eligibilityNode.FindByType<ControlNode>())
            {
                // Every control under the jackpot node gets the state name as an event, e.g.
                // "eligible" for a jackpot-eligible tier.
                node.PostEvent(stateName);
            }
        }

        private void SetTouchArea(string stateName)
        {
            // The state change comes first so the rectangle read next reflects the new state; the
            // touch area then takes rect_source's position and bounding size.
            _boundsControl.ToState(stateName);
            Button.TouchableArea = new Monosyne.Rectangle(_boundsSource.TransformModel.Position, _boundsSource.BoundingRect.Size());
        }

        private static string GetStateName(bool isJackpot, JackpotEligibility eligibility)
        {
            // Tiers without a jackpot use the default look whatever their eligibility.
            if (!isJackpot)
            {
                return "default";
            }

            switch (eligibility)
            {
                case JackpotEligibility.NotEligible:
                    return "noteligible";
                case JackpotEligibility.JackpotEligible:
                    return "eligible";
                case JackpotEligibility.SuperJackpots:
                    return "super";
                // Any other eligibility value also falls back to the default look.
                default:
                    return "default";
            }
        }

        private void DoClick()
        {
            if (_isAvailable)
            {
                TierSelected(_index);
            }
        }

        public void Dispose()
        {
            Button.Clicked -= DoClick;
        }
    }
}
