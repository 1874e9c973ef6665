/*
 * Inner wedge for black-and-white final-milestone wheels, built on the reward-icon wedge. The
 * constructor fixes the wedge-type state to the regular inner look. It then resolves the
 * background state holder that ConfigureBackgroundColor switches between black and white.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.MonosyneExt.Utils;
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
using BB.MonosyneExt;
using Monosyne.Primitives.Transform;
using Monosyne.Resources;
using Monosyne.Scene.Text;
using static Monosyne.Preconditions2;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Wedges
{
    internal class FinalMilestoneBlackwhiteInnerWedgeView : WedgeWithRewardIconViewBase, IFinalMilestoneBlackwhiteInnerWedgeView
    {
        private readonly IControlComponentHolder _backgroundStates;

        public FinalMilestoneBlackwhiteInnerWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var wheelTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_type");
            // Applied once at construction, so this view always shows the inner-regular variant
            // regardless of later calls.
            wheelTypeStates.ToState("inner_regular");
            _backgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_states");
        }

        /// <summary>
        /// Only Black and White map to a state. Any other WedgeType matches no case, so the
        /// background keeps whatever state it already had, for example the one from an earlier
        /// call.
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
