/*
 * Adds a background colour switch to wedges that carry a reward icon, choosing the black or white
 * background state from the wedge type.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges
{
    internal abstract class BlackwhiteWedgeViewBase : WedgeWithRewardIconViewBase
    {
        private readonly IControlComponentHolder _backgroundStates;

        protected BlackwhiteWedgeViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _backgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_states");
        }

        /// <summary>
        /// Only Black and White change the background; any other WedgeType leaves the current state
        /// as it is.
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
