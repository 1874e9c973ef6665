/*
 * Wraps the fish-reward particles scene and starts its effect by switching the particles state
 * holder to its "play" state.
 */
using Monosyne.Scene.Components;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Views
{
    internal class CollectFishRewardParticlesView : ContentView, ICollectFishRewardParticlesView
    {
        private readonly IControlComponentHolder _particlesStates;

        public CollectFishRewardParticlesView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Looked up once when the view is built and reused by every play call.
            _particlesStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("particles_states");
        }
        
        public void PlayParticlesAnimation()
        {
            StateUtils.ToState(_particlesStates, "play");
        }
    }
}
