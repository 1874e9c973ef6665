/*
 * Base for the outer, spinnable wheel view. It hosts an inner wheel inside a placeholder node and
 * drives both wheels as one. InnerWheel must be assigned before the show and hide actions or Hide
 * are used, because each of them forwards to it. After a spin, the won-wedge combination is mapped
 * to a named celebration state. Clicks on the spin button, when the layout has one, are relayed
 * through SpinButtonClicked.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels
{
    internal abstract class OuterWheelViewBase : SpinnableWheelViewBase
    {
        /// <summary>
        /// Exposed to subclasses, which drive the divider animations for won wedges.
        /// </summary>
        protected readonly IControlComponentHolder WonWedgeCelebrationDividersStates;
        
        private readonly ContainerNode _innerWheelPlaceholder;

        private IInnerWheelView _innerWheel;
        
        public event Action SpinButtonClicked = () => { };
        
        /// <summary>
        /// Combinations that have no entry here, such as None, get no celebration state and fall
        /// back to EmptyAction.
        /// </summary>
        private readonly IReadOnlyDictionary<BlackwhiteWonWedgesCombination, string> _celebrationAnimationStateNames
            = new Dictionary<BlackwhiteWonWedgesCombination, string>
            {
                { BlackwhiteWonWedgesCombination.Inner, "inner" },
                { BlackwhiteWonWedgesCombination.Main, "outer" },
                { BlackwhiteWonWedgesCombination.InnerWhenMainWheelLocked, "inner_when_outer_locked" },
                { BlackwhiteWonWedgesCombination.MainLocked, "outer_locked" },
                { BlackwhiteWonWedgesCombination.Both, "both" },
                { BlackwhiteWonWedgesCombination.BothWhenMainWheelLocked, "both_when_outer_locked" },
            };
        
        protected OuterWheelViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode,
                   contentManager,
                   rootNode.FindByIdAndVerify<ContainerNode>("outer_wheel_content"),
                   rootNode.FindByIdAndVerify<IControlComponentHolder>("outer_wheel_states"))
        {
            _innerWheelPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("inner_wheel_ph");
            
            WonWedgeCelebrationDividersStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("won_wedge_divider_states");

            // Uses FindById without verification because the spin button is optional. The click
            // relay is wired only when the button exists, so layouts without one still construct.
            var spinButton = rootNode.FindById<AbstractButtonNode>("spin_btn");
            if (spinButton != null)
            {
                spinButton.Clicked += () => SpinButtonClicked();
            }
        }

        public IInnerWheelView InnerWheel
        {
            get => _innerWheel;
            // Each assignment attaches the new view under the placeholder. This setter does not
            // detach a previously assigned view.
            set
            {
                _innerWheel = value;
                _innerWheelPlaceholder.AddChild(value);
            }
        }

        public override AbstractAction GetStartCelebrationAnimationAction(BlackwhiteWonWedgesCombination wonWedgesCombination)
        {
            // The state switch is deferred until the action runs. For example, Both switches to
            // "both", and None yields EmptyAction.
            return _celebrationAnimationStateNames.TryGetValue(wonWedgesCombination, out var stateName)
                ? new FuncAction(() => CelebrationAnimationStates.ToState(stateName), true)
                : EmptyAction.Instance;
        }

        /// <summary>
        /// Runs the outer and inner hide transitions in parallel so both wheels disappear together.
        /// </summary>
        public override AbstractAction GetHideWheelAction() 
            => new Parallel(base.GetHideWheelAction(), InnerWheel.GetHideWheelAction());

        public override AbstractAction GetShowWheelAction() 
            => new Parallel(base.GetShowWheelAction(), InnerWheel.GetShowWheelAction());

        public override void Hide()
        {
            // Hides the inner wheel before the outer one.
            InnerWheel.Hide();
            base.Hide();
        }
    }
}
