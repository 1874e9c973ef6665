/*
 * Wraps the particles that go with a VIP icon. The constructor finds the "fly_states" state
 * holder, and the two methods turn its "show" and "hide" states into interval actions for a caller
 * to sequence.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views
{
    internal class FreebiesVipIconParticlesView : UiControl, IFreebiesVipIconParticlesView
    {
        private readonly IControlComponentHolder _particlesStates;

        public FreebiesVipIconParticlesView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _particlesStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fly_states");
        }

        /// <summary>
        /// No visibility flag is kept here; only the state holder reflects whether the particles
        /// are shown.
        /// </summary>
        public AbstractIntervalAction GetShowParticlesAction()
        {
            return _particlesStates.ChangeStateAndWait("show");
        }

        public AbstractIntervalAction GetHideParticlesAction()
        {
            return _particlesStates.ChangeStateAndWait("hide");
        }
    }
}
