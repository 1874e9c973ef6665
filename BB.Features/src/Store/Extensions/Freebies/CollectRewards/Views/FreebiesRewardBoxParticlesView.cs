/*
 * Wraps a firework particles layout. The constructor finds the "effect_controller" state holder,
 * and GetPlayFireworksAction turns its "play" state into an interval action that a caller can run
 * or sequence. The box view hosts it through AddParticles.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views
{
    internal class FreebiesRewardBoxParticlesView : UiControl, IFreebiesRewardBoxParticlesView
    {
        private readonly IControlComponentHolder _fireworkStates;

        public FreebiesRewardBoxParticlesView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _fireworkStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("effect_controller");
        }

        public AbstractIntervalAction GetPlayFireworksAction()
        {
            return _fireworkStates.ChangeStateAndWait("play");
        }
    }
}
