/*
 * Wraps a particle effect for map milestones. Position moves the whole content. ShineAsync drives
 * the particle node into the "play" state, and ShineDurationInMilliseconds reports that state's
 * action duration so callers can schedule around the shine. The node is resolved in
 * InitializeComponents, which has to run before either member is used.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Core.Controls;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.App.Map.Views
{
    /// <summary>
    /// Associates this view with the milestone_particles.object resource under builtin/hud/map.
    /// </summary>
    [SceneResource("builtin/hud/map", "milestone_particles.object")]
    public class MapMilestoneParticleView : BB.Assets.UiControl, IMapMilestoneParticleView
    {
        public MapMilestoneParticleView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        public Vector2D Position
        {
            // Write-only; it moves the transform of the view's Content rather than the particle
            // node alone.
            set => Content.TransformModel.Position = value;
        }

        public float ShineDurationInMilliseconds => _milestone_particles.FindActionDuration(PlayState);

        public Task ShineAsync(CancellationToken token)
        {
            return _milestone_particles.ToStateAsync(PlayState, token);
        }

        /// <summary>
        /// Used both as the target state and as the event name for the particle node.
        /// </summary>
        private const string PlayState = "play";
        private ControlNode _milestone_particles;

        private void Milestone_particles_Stop()
        {
            _milestone_particles.StateMachine.SendEvent("stop");
        }

        private Task Milestone_particles_Stop_Async()
        {
            return SendEventAsync(_milestone_particles, "stop");
        }

        private void Milestone_particles_Play()
        {
            _milestone_particles.StateMachine.SendEvent(PlayState);
        }

        private Task Milestone_particles_Play_Async()
        {
            return SendEventAsync(_milestone_particles, PlayState);
        }

        /// <summary>
        /// The node is looked up by id before base initialization runs.
        /// </summary>
        protected override void InitializeComponents()
        {
            _milestone_particles = _rootNode.FindById<ControlNode>("milestone_particles");
            base.InitializeComponents();
        }
    }
}
