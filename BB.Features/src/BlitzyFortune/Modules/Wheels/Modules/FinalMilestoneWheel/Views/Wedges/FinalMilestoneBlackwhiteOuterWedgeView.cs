/*
 * Outer wedge for black-and-white final-milestone wheels, built on the days-amount wedge. The
 * constructor fixes the wedge-type state to the outer final-milestone look. It then resolves the
 * background state holder that ConfigureBackgroundColor switches between black and white.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.MonosyneExt.Utils;
using BB.MonosyneExt;
using Core;
using Monosyne.Scene.V3;
using Monosyne.Authoring;
using Monosyne.Components;
using Monosyne.Containers;
using Monosyne.Content;
using Monosyne.Core;
using Monosyne.Scene;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.Rendering;
using BB.Assets;
using Monosyne.Resources;
using Monosyne.Scene.Component.Mesh;
using Monosyne.Scene.Text;
using static Monosyne.Preconditions2;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Wedges
{
    internal class FinalMilestoneBlackwhiteOuterWedgeView : WedgeWithDaysAmountBase, IFinalMilestoneBlackwhiteOuterWedgeView
    {
        private readonly IControlComponentHolder _backgroundStates;

        public FinalMilestoneBlackwhiteOuterWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var wheelTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_type");
            // Fixed at construction. This is the only difference from the inner black-and-white
            // wedge's setup.
            wheelTypeStates.ToState("outer_final_milestone");
            _backgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_states");
        }

        /// <summary>
        /// Only Black and White change the state. Any other WedgeType leaves the current background
        /// untouched instead of resetting it.
        /// </summary>
        public void ConfigureBackgroundColor(WedgeType type)
        {
            switch (type)
            {
                case WedgeType.Black:
                    _backgroundStates.ToState("black");
                    break;
                case WedgeType.White:
                    _backgroundStates.ToState("white");
                    break;
            }
        }
    }
}
