/*
 * Binds the piggy widget to its scene nodes and shows piggy bank data through node states. SetData
 * is the main entry point. It disposes any running countdowns, picks icon and sound states from
 * the status, creates or disables the feature and freeze countdowns from the data's timers, and
 * selects the background by tier. Sound state depends on both the status and a one-way mute of the
 * hover sound set by MuteHoverSound.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Views;
using BB.Features.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.TypeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.TopPanel.Widgets.Piggy.Views
{
    internal class PiggyWidgetView
        : UiControl, IPiggyWidgetView
    {
        public event Action Clicked = () => {};
        public AbstractButtonNode Button { get; }
        public ContainerNode TooltipContainer { get; }
        
        
        private readonly IControlComponentHolder _piggyPanel;
        private readonly IControlComponentHolder _icon;
        private readonly IControlComponentHolder _iconBg;
        private readonly IControlComponentHolder _soundStates;

        /// <summary>
        /// Cleared only by MuteHoverSound; once it is false, enabling sounds keeps only the click
        /// sound.
        /// </summary>
        private bool _isHoverSoundAllowed = true;

        /// <summary>
        /// Countdowns from the previous SetData call; both are disposed at the start of the next
        /// call before new ones are created.
        /// </summary>
        private Countdown _featureTimer;
        private Countdown _freezeTimer;

        public PiggyWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            Button = rootNode.FindByIdAndVerify<AbstractButtonNode>("piggy");
            TooltipContainer = rootNode.FindByIdAndVerify<ContainerNode>("tooltip_container");
            _piggyPanel = rootNode.FindByIdAndVerify<IControlComponentHolder>("piggy_panel");
            _icon = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon");
            _iconBg = rootNode.FindByIdAndVerify<IControlComponentHolder>("piggy_icon_bg");
            _soundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("sound_switcher");
            
            Button.Clicked += () => { Clicked(); };
        }
        
        public void SetHidden()
        {
            _piggyPanel.ToState("hidden");
        }

        public Task MoveInAsync()
        {
            return _piggyPanel.ToStateAsync("move_down");
        }

        public void MoveOut()
        {
            _piggyPanel.ToState("move_up");
        }

        public void MuteHoverSound()
        {
            _isHoverSoundAllowed = false;
            _soundStates.ToState("only_click_sound_on");
        }

        public virtual void SetData(PiggyInfoModel data)
        {
            _featureTimer.DisposeIfNotNull();
            _freezeTimer.DisposeIfNotNull();

            // Disabled returns at once, leaving the countdown containers and the tier background
            // untouched. Every other known status goes on to the timer and tier steps, and an
            // unknown status throws.
            switch (data.Status)
            {
                case PiggyStatus.Disabled:
                    DisableSounds();
                    _icon.ToState("disabled");
                    return;
                case PiggyStatus.Locked:
                    DisableSounds();
                    _icon.ToState("locked");
                    break;
                case PiggyStatus.Active:
                    EnableSounds();
                    _icon.ToState("active");
                    break;
                case PiggyStatus.Maxed:
                    EnableSounds();
                    _icon.ToState("maxed");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Only the first timer of the feature type is used; without one, the feature countdown
            // container is disabled.
            var featureTimer = data.Timers.FirstOrDefault(t => t.Type == PiggyTimerType.PiggyFeature);
            if (featureTimer != null)
            {
                PiggyViewsUtils.TryCreateTimer(Content, featureTimer.EndDate.ToDateTime(),
                    "countdown_cont", out _featureTimer);
            }
            else
            {
                PiggyViewsUtils.TryDisableTimer(Content, "countdown_cont");
            }

            // A frozen piggy replaces the status icon state with "freeze". Its data must then hold
            // a PrsCelebration timer, because First throws InvalidOperationException when none
            // exists.
            if (data.IsFrozen)
            {
                _icon.ToState("freeze");
                
                var prsCelebrationTimer = data.Timers.First(t => t.Type == PiggyTimerType.PrsCelebration);
                PiggyViewsUtils.TryCreateTimer(this.Content, prsCelebrationTimer.EndDate.ToDateTime(),
                    "freeze_countdown_cont", out _freezeTimer);
            }
            else
            {
                PiggyViewsUtils.TryDisableTimer(this.Content, "freeze_countdown_cont");
            }

            // The tier's numeric value picks the background state, e.g. a tier with value 3 gives
            // "icon_3".
            _iconBg.ToStateSafe($"icon_{(int)data.Tier}");
        }

        private void DisableSounds()
        {
            _soundStates.ToState("off");
        }

        private void EnableSounds()
        {
            // Hover sound returns only if it was never muted; otherwise both hover and click fall
            // back to the click-only state.
            var state = _isHoverSoundAllowed
                ? "on"
                : "only_click_sound_on";
                
            _soundStates.ToState(state);
        }
    }
}
