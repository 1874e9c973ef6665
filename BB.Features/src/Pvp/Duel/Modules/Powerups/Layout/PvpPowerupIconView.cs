/*
 * Icon view for one powerup slot. It shows the price, plays the use, appear, activate and
 * deactivate animations, and displays a cooldown fill. A private icon state guards transitions, so
 * calls to activate, deactivate or show the cooldown do not interrupt a running use or activate
 * animation. UseAsync returns once the fly event fires and leaves a background wait that marks the
 * icon Used when its animation completes. Index is set from outside and identifies the slot the
 * icon occupies.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Duel.Modules.Powerups;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    internal class PvpPowerupIconView : UiControl, IPvpPowerupIconView
    {
        private readonly AbstractTextRendererNode _priceTextNode;
        private readonly ProgressBarNode _cooldownProgress;
        /// <summary>
        /// Starts as Inactive, the enum's default value, so the first MakeActiveAsync plays the
        /// activate animation.
        /// </summary>
        private PvpPowerupIconState _currentIconState;

        public int Index { get; set; }

        public AbstractNode AnimationNode { get; }

        protected ControlNode PowerupNode { get; }

        public PvpPowerupIconView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            PowerupNode = _rootNode.FindByIdAndVerify<ControlNode>("powerup_cont");
            _priceTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("pu_price_tf");
            // These two nodes are looked up with FindById, whereas the nodes above use
            // FindByIdAndVerify.
            _cooldownProgress = rootNode.FindById<ProgressBarNode>("cooldown_progress");
            AnimationNode = rootNode.FindById<AbstractNode>("powerup_anim_ph");
        }

        public void SetPrice(int price)
        {
            _priceTextNode.SetText(price.ToString());
        }

        public async Task UseAsync(CancellationToken token)
        {
            // The state is set before the animation starts, so activate, deactivate and cooldown
            // calls are ignored for the whole use animation.
            _currentIconState = PvpPowerupIconState.UseAnimated;
            PowerupNode.ToState("use");

            // Awaits only the start_fly event, which lets callers launch the fly effect while the
            // icon animation keeps playing.
            await PowerupNode.WaitUntilEventTriggeredAsync("start_fly", token);

            // Not awaited; the Used state is set later, when animation_completed fires.
            WaitForAnimationFinishedAsync(token).AvoidUnobserved();
        }

        public Task ShowAsync()
        {
            return PowerupNode.ToStateAsync("appear_icon");
        }

        public async Task MakeActiveAsync()
        {
            // Nothing is done while an animation runs or when the icon is already Active. Used and
            // Cooldown icons skip the activate animation and switch straight to static.
            if (_currentIconState.In(PvpPowerupIconState.UseAnimated,
                PvpPowerupIconState.Animated, PvpPowerupIconState.Active))
            {
                return;
            }

            if (_currentIconState == PvpPowerupIconState.Inactive)
            {
                _currentIconState = PvpPowerupIconState.Animated;
                await PowerupNode.ToStateAsync("activate");

                // Another call may change the state while activate plays, for example UseAsync
                // setting UseAnimated; in that case static is not applied, so the newer animation
                // is not overridden.
                if (_currentIconState != PvpPowerupIconState.Animated)
                {
                    return;
                }
            }

            PowerupNode.ToState("static");
            _currentIconState = PvpPowerupIconState.Active;
        }

        public void MakeInactive()
        {
            // Only Active, Used and Cooldown icons are deactivated; an icon mid-animation keeps
            // playing, and an Inactive one is left as it is.
            if (_currentIconState.In(PvpPowerupIconState.UseAnimated,
                PvpPowerupIconState.Animated, PvpPowerupIconState.Inactive))
            {
                return;
            }

            _currentIconState = PvpPowerupIconState.Inactive;
            PowerupNode.ToState("deactivate");
        }

        public void SetCooldown(TimeSpan cooldownLeft, TimeSpan cooldown)
        {
            // Skipped while an animation runs. Otherwise the state becomes Cooldown even when both
            // spans are zero.
            if (_currentIconState.In(PvpPowerupIconState.UseAnimated, PvpPowerupIconState.Animated))
            {
                return;
            }

            _currentIconState = PvpPowerupIconState.Cooldown;
            PowerupNode.ToState("cooldown");

            var leftMs = (int)cooldownLeft.TotalMilliseconds;
            var cooldownMs = (int)cooldown.TotalMilliseconds;

            // A zero cooldown would divide by zero, so only the state changes. For example, 1500
            // ms left of 3000 ms sets the progress to 0.5. Both spans are truncated to whole
            // milliseconds first.
            if(cooldownMs == 0)
            {
                return;
            }
            _cooldownProgress.Numeric.Value = (float)leftMs/cooldownMs;
            
        }

        private async Task WaitForAnimationFinishedAsync(CancellationToken token)
        {
            // Until this event fires the state stays UseAnimated, which keeps the other transition
            // methods blocked.
            await PowerupNode.WaitUntilEventTriggeredAsync("animation_completed", token);

            _currentIconState = PvpPowerupIconState.Used;
        }

        private enum PvpPowerupIconState
        {
            Inactive,
            Active,
            Animated,
            UseAnimated,
            Used,
            Cooldown
        }
    }
}
