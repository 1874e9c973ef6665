/*
 * Base action bar view over a scene node tree. It finds the rules and magic wheel buttons and
 * re-raises their clicks as events. It also locates the new tag, timer counter and timer label
 * inside the wheel button. The visibility setters map to named control states, and subclasses
 * decide how the wheel and its spin indication are shown.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Layout.Common.Views
{
    internal abstract class ActionBarViewBase : IActionBarView
    {
        #region Consts
        
        /// <summary>
        /// State names that the layout's control components must define.
        /// </summary>
        private const string ShowState = "show";
        private const string HideState = "hide";
        private const string CampaignState = "campaign";
        
        #endregion Consts

        #region Fields

        protected readonly ContainerNode RootNode;

        protected readonly ButtonNode RulesButton;
        protected readonly ButtonNode MagicWheelButton;

        private readonly IControlComponentHolder _tagNew;
        private readonly IControlComponentHolder _counter;
        private readonly AbstractTextRendererNode _counterText;

        #endregion Fields

        /// <summary>
        /// Empty default delegates let the button handlers invoke these even when nothing has
        /// subscribed.
        /// </summary>
        public event Action RulesClicked = () => { };
        public event Action MagicWheelClicked = () => { };
        
        protected ActionBarViewBase(ContainerNode rootNode)
        {
            RootNode = rootNode;

            RulesButton = rootNode.FindById<ButtonNode>("btn_rules");
            RulesButton.Clicked += () => RulesClicked.Invoke();

            MagicWheelButton = rootNode.FindById<ButtonNode>("btn_wheel");
            MagicWheelButton.Clicked += () => MagicWheelClicked.Invoke();

            // These three nodes are looked up under the magic wheel button, not the root.
            _tagNew = MagicWheelButton.FindById<IControlComponentHolder>("tag_new");
            _counter = MagicWheelButton.FindById<IControlComponentHolder>("counter");
            _counterText = MagicWheelButton.FindById<AbstractTextRendererNode>("tf_counter");
        }

        /// <summary>
        /// Taken from the counter node; ActionBarController builds its countdown from this pulse.
        /// </summary>
        public IFramePulse FramePulse => _counter.FramePulse;
        
        /// <summary>
        /// Write-only: true moves the tag to "show" and false moves it to "hide".
        /// </summary>
        public bool NewTagVisible
        {
            set
            {
                var state = value ? ShowState : HideState;
                _tagNew.ToState(state);
            }
        }

        /// <summary>
        /// The visible state for the timer is "campaign", not "show".
        /// </summary>
        public bool TimerVisible
        {
            set
            {
                var state = value ? CampaignState : HideState;
                _counter.ToState(state);
            }
        }

        public string TimerText
        {
            set => _counterText.SetText(value);
        }

        public abstract void ShowMagicWheel();
        public abstract void HideMagicWheel();

        public abstract void ShowMagicWheelIndication();
        public abstract void HideMagicWheelIndication();
    }
}
