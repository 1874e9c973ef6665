/*
 * Drives a star indicator scene resource by sending named events to the state machine of its
 * stars_anim node. The Type setter switches to a resting pose for a milestone state. The Show
 * methods start one-shot animations, and the Task-returning ones hand back the task from
 * SendEventAsync. InitializeComponents looks the node up before calling the base, and the
 * constructor reads two state durations from it, so the node must already be found by the time the
 * constructor body runs.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Stars.Views
{
    [SceneResource("builtin/features/city_stars_indicator", "stars.object")]
    public class StarIndicatorView : BB.Assets.UiControl, IStarIndicatorView
    {
        /// <summary>
        /// The only animated node; every event in this class goes to its state machine.
        /// </summary>
        private ControlNode        _stars_anim;
        
        public StarIndicatorView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The durations are read once and exposed as properties.
            WinAnimationDuration = _stars_anim.FindStateDuration("anim_1st_star");
            FireworksAnimationDuration = _stars_anim.FindStateDuration("anim_star_win_fireworks");
        }

        public float WinAnimationDuration { get; }
        public float FireworksAnimationDuration { get; }

        public StarMilestoneType Type
        {
            set
            {
                // Incomplete, Unlock and Complete map to the default, gray_keys and default_gold
                // events; any other value throws ArgumentOutOfRangeException.
                switch (value)
                {
                    case StarMilestoneType.Incomplete:
                        Stars_anim_Default();
                        break;
                    case StarMilestoneType.Unlock:
                        Stars_anim_GrayKeys();
                        break;
                    case StarMilestoneType.Complete:
                        Stars_anim_DefaultGold();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(value), value, null);
                }
            }
        }

        /// <summary>
        /// The last win plays the third-star animation, while the first and middle wins below play
        /// the first- and second-star ones.
        /// </summary>
        public Task ShowLastWinAnimationAsync()
        {
            return Stars_anim_Anim3rdStar_Async();
        }

        /// <summary>
        /// Unlocking plays the second-star key animation.
        /// </summary>
        public Task ShowUnlockAnimationAsync()
        {
            return Stars_anim_Anim2ndStarKey_Async();
        }

        public Task ShowFirstWinAnimationAsync()
        {
            return Stars_anim_Anim1stStar_Async();
        }

        public Task ShowMiddleWinAnimationAsync()
        {
            return Stars_anim_Anim2ndStar_Async();
        }

        /// <summary>
        /// Sound is chosen by sending one of two separate events, not by a flag on a single event.
        /// </summary>
        public void ShowFireworksAnimation(bool withSound)
        {
            if (withSound)
            {
                Stars_anim_AnimStarWinFireworksWSound();
            }
            else
            {
                Stars_anim_AnimStarWinFireworks();
            }
        }

        /// <summary>
        /// Each state has a pair of helpers: the plain one sends the event and returns at once, the
        /// Async one returns the task from SendEventAsync.
        /// </summary>
        private void Stars_anim_Default()
        {
            _stars_anim.StateMachine.SendEvent("default");
        }

        private Task Stars_anim_Default_Async()
        {
            return SendEventAsync(_stars_anim, "default");
        }

        private void Stars_anim_DefaultGold()
        {
            _stars_anim.StateMachine.SendEvent("default_gold");
        }

        private Task Stars_anim_DefaultGold_Async()
        {
            return SendEventAsync(_stars_anim, "default_gold");
        }

        private void Stars_anim_GrayKeys()
        {
            _stars_anim.StateMachine.SendEvent("gray_keys");
        }

        private Task Stars_anim_GrayKeys_Async()
        {
            return SendEventAsync(_stars_anim, "gray_keys");
        }

        private void Stars_anim_Anim2ndStarKey()
        {
            _stars_anim.StateMachine.SendEvent("anim_2nd_star_key");
        }

        private Task Stars_anim_Anim2ndStarKey_Async()
        {
            return SendEventAsync(_stars_anim, "anim_2nd_star_key");
        }

        private void Stars_anim_Anim2ndStar()
        {
            _stars_anim.StateMachine.SendEvent("anim_2nd_star");
        }

        private Task Stars_anim_Anim2ndStar_Async()
        {
            return SendEventAsync(_stars_anim, "anim_2nd_star");
        }

        private void Stars_anim_Anim1stStar()
        {
            _stars_anim.StateMachine.SendEvent("anim_1st_star");
        }

        private Task Stars_anim_Anim1stStar_Async()
        {
            return SendEventAsync(_stars_anim, "anim_1st_star");
        }

        private void Stars_anim_Anim3rdStar()
        {
            _stars_anim.StateMachine.SendEvent("anim_3rd_star");
        }

        private Task Stars_anim_Anim3rdStar_Async()
        {
            return SendEventAsync(_stars_anim, "anim_3rd_star");
        }

        private void Stars_anim_AnimStarWinFireworksWSound()
        {
            _stars_anim.StateMachine.SendEvent("anim_star_win_fireworks_w_sound");
        }

        private Task Stars_anim_AnimStarWinFireworksWSound_Async()
        {
            return SendEventAsync(_stars_anim, "anim_star_win_fireworks_w_sound");
        }

        private void Stars_anim_AnimStarWinFireworks()
        {
            _stars_anim.StateMachine.SendEvent("anim_star_win_fireworks");
        }

        private Task Stars_anim_AnimStarWinFireworks_Async()
        {
            return SendEventAsync(_stars_anim, "anim_star_win_fireworks");
        }

        /// <summary>
        /// The node is found before base.InitializeComponents runs.
        /// </summary>
        protected override void InitializeComponents()
        {
            _stars_anim            = _rootNode.FindById<ControlNode>("stars_anim");

            base.InitializeComponents();
        }
    }
}
