/*
 * Defines how player tournament views animate in and out. The constructor sets the base behavior's
 * move, fade and scale settings. Each build hook then adds one extra part, ahead of the base
 * parts, that fades the child's content on its own.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Features.PlayerTournament.Common
{
    internal class PlayerTournamentShowingBehavior : GenericShowingBehavior
    {
        /// <summary>
        /// Both durations feed the scale settings and the fade settings, so changing one affects
        /// both animations.
        /// </summary>
        private const int ShowDuration = 700;
        private const int HideDuration = 200;
        
        private const float ScaleFrom = 0.4f;
        private const float ScaleTo = 1f;
        
        private const float FadeFrom = 0f;
        private const float FadeTo = 0.9f;
        
        /// <summary>
        /// Period given to the elastic easing for both scale directions; elastic ease-out
        /// overshoots the target and then settles, which gives the bounce.
        /// </summary>
        private const float ScalingPeriod = 0.8f;
        
        public PlayerTournamentShowingBehavior()
        {
            // Showing slides up from the bottom while fading and scaling. Hiding slides down and
            // fades but has no Scale flag, even though scale-out settings are still assigned
            // below.
            ShowOptions = ShowingBehaviorOptions.MoveFromBottom | ShowingBehaviorOptions.Fade | ShowingBehaviorOptions.Scale;
            HideOptions = ShowingBehaviorOptions.MoveToBottom | ShowingBehaviorOptions.Fade;

            ScaleInSettings = new ScaleSettings(ShowDuration, ScaleFrom, ScaleTo, t => Elastic.EaseOutOnUnitInterval(t, ScalingPeriod));
            ScaleOutSettings = new ScaleSettings(HideDuration, ScaleTo, ScalingPeriod, t => Elastic.EaseOutOnUnitInterval(t, ScalingPeriod));
            
            // The fade tops out at 0.9, so this setting never makes the view fully opaque, and the
            // fade-out starts from that same 0.9.
            FadeInSettings = new FadeAnimationSettings(ShowDuration, FadeFrom, FadeTo);
            FadeOutSettings = new FadeAnimationSettings(HideDuration, FadeTo, FadeFrom);
        }

        /// <summary>
        /// The content fade is added before the base parts; the other two callbacks it receives are
        /// empty.
        /// </summary>
        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            builder.AddPart(new PartBehavior(view, () => {}, () => ShowAnimationAsync(child), () => {}));
            base.OnBuildShow(builder, view, child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            builder.AddPart(new PartBehavior(view, () => {}, () => HideAnimationAsync(child), () => {}));
            base.OnBuildHide(builder, view, child);
        }

        /// <summary>
        /// Fades the child's content in over 350, timed by the content node's frame pulse;
        /// CancellationToken.None means it cannot be cancelled.
        /// </summary>
        private static Task ShowAnimationAsync(IContentView child)
        {
            return ActionUtils.StartActionAsync(new FadeInAction(child.Content, 350), NodeUtils.GetFramePulse(child.Content), CancellationToken.None);
        }

        /// <summary>
        /// The hide fade is shorter, 100 against 350 for the show.
        /// </summary>
        private static Task HideAnimationAsync(IContentView child)
        {
            return ActionUtils.StartActionAsync(new FadeOutAction(child.Content, 100), NodeUtils.GetFramePulse(child.Content), CancellationToken.None);
        }
    }
}
