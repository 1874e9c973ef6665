/*
 * Wraps a reward box layout whose motion is driven by named states. The constructor looks up a
 * state holder and two placeholder containers by id. Each Get...Action method turns one state of
 * that holder into an interval action that a caller can run or sequence. The duration of the "fly"
 * state can also be read on its own, for timing other motion. Content is attached from outside: a
 * particles view goes into the particles placeholder and is kept as Firework, and a reward view is
 * scaled into the box placeholder.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Instant;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using ImageNode = Monosyne.Scene.V3.ImageNode;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views
{
    internal class FreebiesRewardBoxAnimationView : UiControl, IFreebiesRewardBoxAnimationView
    {
        /// <summary>
        /// The named states "fly", "show", "show_vip", "zoom_in", "hide" and "hide_vip" all live on
        /// this one holder.
        /// </summary>
        private readonly IControlComponentHolder _rewardBoxStates;
        private readonly ContainerNode _rewardBoxPlaceholder;
        private readonly ContainerNode _particlesPlaceholder;

        public FreebiesRewardBoxAnimationView(
            ContainerNode rootNode,
            Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rewardBoxStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("orange_box");
            _rewardBoxPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("icon_box_ph");
            _particlesPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("box_particles_ph");
        }

        /// <summary>
        /// Null until AddParticles runs; afterwards it holds the particles view that was added
        /// last.
        /// </summary>
        public IFreebiesRewardBoxParticlesView Firework { get; private set; }

        public AbstractIntervalAction GetFlyBoxAction()
        {
            return _rewardBoxStates.ChangeStateAndWait("fly");
        }

        public AbstractIntervalAction GetOpenBoxAction()
        {
            return _rewardBoxStates.ChangeStateAndWait("show");
        }

        public AbstractIntervalAction GetOpenVipBoxAction()
        {
            return _rewardBoxStates.ChangeStateAndWait("show_vip");
        }

        public AbstractIntervalAction GetZoomBoxAction()
        {
            return _rewardBoxStates.ChangeStateAndWait("zoom_in");
        }
        public AbstractIntervalAction GetHideBoxAction()
        {
            return _rewardBoxStates.ChangeStateAndWait("hide");
        }

        public AbstractIntervalAction GetHideVipBoxAction()
        {
            return _rewardBoxStates.ChangeStateAndWait("hide_vip");
        }

        /// <summary>
        /// Reads the configured length of the "fly" state without switching to it, so a caller can
        /// match other movement to the box flight.
        /// </summary>
        public float GetFlyAnimationDuration()
        {
            return _rewardBoxStates.FindStateDuration("fly");
        }

        public void AddParticles(IFreebiesRewardBoxParticlesView particles)
        {
            Firework = particles;
            _particlesPlaceholder.AddChild(Firework);
        }

        public void SetRewardBoxView(IContentView contentView)
        {
            // The reward view is fitted to the placeholder with StretchMode.AspectFill, not added
            // at its own size. The reward view here is the big reward view that
            // FreebiesViewFactory.CreateRewardBoxViewAsync creates alongside the box.
            _rewardBoxPlaceholder.AddWithScaling(contentView, StretchMode.AspectFill);
        }
    }
}
