/*
 * Drives one jackpot pod's display: the eligibility visual state with its fine print, the jackpot
 * amount, and a timed winner reveal. It looks up the avatar, amount, winner and fine-print child
 * nodes once in the constructor. The other methods switch those nodes between named states.
 */
using BB.Assets;
using BB.Features.Communication.StaticData;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Networking.Dto.Machine;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.Components.Events;
using Monosyne.Scene.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Animation;
using Monosyne.Scene.V3.Widgets;
using Monosyne.UI.Content;
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views
{
    public class ProgressiveJackpotWidgetView : IProgressiveJackpotWidgetView
    {
        private const string NotEligibleText = "Not eligible for Jackpot";
        private readonly ControlNode _avatarContainer;
        private readonly ControlNode _amountContainer;
        private readonly ControlNode _winnerContainer;
        private readonly ControlNode _fineprintContainer;

        public ProgressiveJackpotWidgetView(ControlNode content)
        {
            Content = content;
            // Content and Control are the same node, so eligibility states and the timer's frame
            // pulse both apply to the pod root.
            Control = content;

            _avatarContainer = content.FindById<ControlNode>("avatar_cont");
            _amountContainer = content.FindById<ControlNode>("tf_win_cont");
            _winnerContainer = content.FindById<ControlNode>("tf_winner_cont");
            _fineprintContainer = content.FindById<ControlNode>("tf_txt");
        }

        public ContainerNode Content { get; }

        /// <summary>
        /// Derived from the avatar container's bounding rect, so it reflects the current layout
        /// when read.
        /// </summary>
        public Size AvatarSize { get { return _avatarContainer.BoundingRect.Size(); } }

        public IControlComponentHolder Control { get; }

        public void SetEligibility(JackpotEligibility eligibility, bool isGiftedSpin, bool isBonusSpin)
        {
            string eligibilityState = GetEligibilityState(eligibility);

            // The same state name goes to the root, the fine print and the amount, keeping all
            // three consistent.
            Control.ToState(eligibilityState);
            _fineprintContainer.ToState(eligibilityState);
            _amountContainer.ToState(eligibilityState);

            // NotEligible maps to the "default" state in GetEligibilityState. Only this case
            // rewrites the fine print text.
            if (eligibility == JackpotEligibility.NotEligible)
            {
                string text;
                // A spin neither gifted nor bonus uses the fixed text. A gifted spin uses localized
                // text 3101, a bonus spin 3102.
                if (!isGiftedSpin && !isBonusSpin)
                {
                    text = NotEligibleText;
                }
                else if (isGiftedSpin)
                {
                    text = LanguageManager.GetText(3101);
                }
                else
                {
                    text = LanguageManager.GetText(3102);
                }

                _fineprintContainer.ChangeText(text);
            }
        }

        public void SetJackpotAmount(int amount)
        {
            _amountContainer.ChangeText(amount.ToCommaSeparatedString());
        }

        /// <summary>
        /// Takes the avatar view and disposes it when the reveal ends. The caller must not reuse
        /// it.
        /// </summary>
        public async Task ShowWinnerAsync(string name, int duration, IUserAvatarView avatar)
        {
            _avatarContainer.AddChild(avatar);
            _amountContainer.Visible = false;

            _avatarContainer.ToState("show");
            _winnerContainer.ToState("show");
            // The fine print is not restored afterwards. It keeps the "user_name" state and the
            // winner's name until SetEligibility runs again.
            _fineprintContainer.ToState("user_name");
            _fineprintContainer.ChangeText(name);

            // The wait runs on the pod's frame pulse, so the reveal is timed by frame updates.
            await GameTimer.Wait(duration, Control.FramePulse);

            _winnerContainer.ToState("default");
            _avatarContainer.ToState("default");

            // The amount is shown again before the avatar is removed, so the pod never shows an
            // empty slot.
            _amountContainer.Visible = true;
            _avatarContainer.RemoveChild(avatar, ComponentRemoveMode.DefaultAndDispose);
        }

        /// <summary>
        /// Only two values get their own states. NotEligible and any other value fall through to
        /// "default".
        /// </summary>
        private static string GetEligibilityState(JackpotEligibility eligibility)
        {
            switch (eligibility)
            {
                case JackpotEligibility.JackpotEligible:
                    return "eligible";
                case JackpotEligibility.SuperJackpots:
                    return "super";
                default:
                    return "default";
            }
        }

        public void Dispose()
        {
        }
    }
}
