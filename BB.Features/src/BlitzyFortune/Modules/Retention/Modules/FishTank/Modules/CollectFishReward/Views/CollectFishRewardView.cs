/*
 * Popup view for collecting a fish reward. The constructor looks up state holders, the day text
 * and two placeholders in the scene, and the factory then sets the skin, day, trajectory,
 * particles, gaze and fish view before anything plays. GetCollectFishRewardAnimation returns a
 * sequence that starts the collect and particles animations together, waits for the
 * "fish_reached_destination" event on the collect state node, and only then turns the ordinary
 * fish to the stored gaze direction.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using Monosyne.Scene.Components;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views.Config;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Views
{
    internal class CollectFishRewardView : ContentView, ICollectFishRewardView
    {
        private readonly IControlComponentHolder _fishSkinStates;
        private readonly IControlComponentHolder _flyTrajectoryStates;
        private readonly IControlComponentHolder _collectAnimationStates;
        private readonly AbstractTextRendererNode _milestoneDayNode; 
        private readonly ContainerNode _particlesPlaceholder; 
        private readonly ContainerNode _ordinaryFishPlaceholder;
        
        /// <summary>
        /// Must be set through SetParticles before the collect animation runs, because the
        /// animation calls it.
        /// </summary>
        private ICollectFishRewardParticlesView _collectFishRewardParticlesView;

        private IOrdinaryFishView _ordinaryFishView;
        public IOrdinaryFishView OrdinaryFishView
        {
            get => _ordinaryFishView;
            set
            {
                _ordinaryFishView = value;
                _ordinaryFishPlaceholder.AddChild(value);
            }
        }
        
        /// <summary>
        /// Stored here and applied only once the collect animation reports that the fish arrived.
        /// </summary>
        private string _ordinaryFishGazeDirection;

        public CollectFishRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _fishSkinStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fish_skin_states");
            _flyTrajectoryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fly_trajectory_states");
            _collectAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("collect_animation_states");
            _milestoneDayNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_final_milestone");
            _particlesPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("particles_ph");
            _ordinaryFishPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ordinary_fish_ph");
        }

        public void SetDay(int day)
        {
            _milestoneDayNode.SetText($"{day}");
        }
        
        public void SetBigFishRewardSkin(int fishNumber)
        {
            // The index becomes the state name, so index 3 selects state "3", and the scene needs
            // a state for every index used.
            _fishSkinStates.ToState($"{fishNumber}");
        }
        
        public void SetFishRewardFlyTrajectory(FishTankSize fishTankSize)
        {
            // Each tank size maps to a lowercase trajectory state of the same name. Any other enum
            // value throws ArgumentOutOfRangeException.
            switch (fishTankSize) 
            {
                case FishTankSize.Small:
                    _flyTrajectoryStates.ToState("small");
                    break;
                case FishTankSize.Medium:
                    _flyTrajectoryStates.ToState("medium");
                    break;
                case FishTankSize.Large:
                    _flyTrajectoryStates.ToState("large");
                    break;
                case FishTankSize.Largest: 
                    _flyTrajectoryStates.ToState("largest");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(fishTankSize), fishTankSize, null);
            }
        }

        public void SetParticles(ICollectFishRewardParticlesView particlesView)
        {
            _collectFishRewardParticlesView = particlesView;

            // Kept so the collect animation can start the particles, and parented under the
            // particles placeholder so it shows inside the popup.
            _particlesPlaceholder.AddChild(particlesView);
        }

        public void SetOrdinaryFishGazeDirection(string gazeDirection)
        {
            _ordinaryFishGazeDirection = gazeDirection;
        }

        public AbstractAction GetCollectFishRewardAnimation()
        {
            // The first step ends only when the event fires on the collect state holder, and the
            // cast requires that holder to be a ContainerNode.
            return new Sequence
            (
                new FuncAction(() =>
                {
                    _collectAnimationStates.ToState("play");
                    _collectFishRewardParticlesView.PlayParticlesAnimation();
                }).AppendEventAwaitingToAction((ContainerNode)_collectAnimationStates, "fish_reached_destination"),
                new FuncAction(() =>
                {
                    // Runs after the arrival event, so the fish turns only once it has reached its
                    // destination.
                    _ordinaryFishView.SetGazeDirection(_ordinaryFishGazeDirection);
                })
            );
        }
    }
}
