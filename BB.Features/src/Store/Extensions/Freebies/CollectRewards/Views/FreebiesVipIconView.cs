/*
 * Wraps a VIP icon that can be shown, flown and hidden. Each of these states of the
 * "vip_icon_states" holder is offered as an interval action, and the "fly" duration can be read on
 * its own for timing. A particles view is attached from outside by SetParticlesToPlaceholder. That
 * method parents the particles view under the "vip_particles_ph" container and keeps it in
 * ParticlesView.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views
{
    internal class FreebiesVipIconView : UiControl, IFreebiesVipIconView
    {
        private readonly IControlComponentHolder _vipIconStates;
        private readonly ContainerNode _particlesPlaceholder;

        public FreebiesVipIconView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _vipIconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("vip_icon_states");
            _particlesPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("vip_particles_ph");
        }

        /// <summary>
        /// Null until SetParticlesToPlaceholder is called.
        /// FreebiesViewFactory.CreateVipIconViewAsync calls it before it returns the view.
        /// </summary>
        public IFreebiesVipIconParticlesView ParticlesView { get; private set; }

        public AbstractIntervalAction GetShowIconAction()
        {
            return _vipIconStates.ChangeStateAndWait("show");
        }

        public AbstractIntervalAction GetFlyIconAction()
        {
            return _vipIconStates.ChangeStateAndWait("fly");
        }

        public AbstractIntervalAction GetHideIconAction()
        {
            return _vipIconStates.ChangeStateAndWait("hide");
        }

        /// <summary>
        /// Gives the length of the same "fly" state that GetFlyIconAction switches to, without
        /// starting it.
        /// </summary>
        public float GetFlightAnimationDuration()
        {
            return _vipIconStates.FindStateDuration("fly");
        }

        public void SetParticlesToPlaceholder(IFreebiesVipIconParticlesView particles)
        {
            ParticlesView = particles;
            _particlesPlaceholder.AddChild(ParticlesView);
        }
    }
}
