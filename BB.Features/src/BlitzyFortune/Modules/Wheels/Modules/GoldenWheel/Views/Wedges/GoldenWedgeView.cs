/*
 * Golden wedge view on top of the reward icon wedge base. It adds only a background switcher with
 * id "bg_states", which the two methods set to "dark" or "light". Nothing here sets a starting
 * state, so the background keeps whatever the scene defines until one of them is called.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views.Wedges
{
    internal class GoldenWedgeView : WedgeWithRewardIconViewBase, IGoldenWedgeView
    {
        private readonly IControlComponentHolder _backgroundStates;
        
        public GoldenWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _backgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_states");
        }
        
        public void SetDarkBackground() => _backgroundStates.ToState("dark");
        
        public void SetLightBackground() => _backgroundStates.ToState("light");
    }
}
