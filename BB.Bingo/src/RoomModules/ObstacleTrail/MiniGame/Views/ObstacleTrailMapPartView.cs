/*
 * Presents one page of the trail map. It switches page-level animation states on "page" and passes
 * three animation events from that node on as C# events. It also hosts the character view in its
 * placeholder. The rewards component and the final rewards placeholder are optional: they are
 * looked up without verification and stay null when the layout lacks them.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Events;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailMapPartView : ContentView, IObstacleTrailMapPartView
    {
        private readonly ContainerNode _characterPlaceholder;
        private readonly IControlComponentHolder _pageStates;

        /// <summary>
        /// Each event starts as an empty delegate, so the node handlers below can fire it without
        /// subscribers.
        /// </summary>
        public event Action StartFinalRewardsFlyRequested = () => { };
        
        public event Action StartCollectingTierRewards = () => { };
        
        public event Action StartContainerAnimationRequested = () => { };

        public ObstacleTrailMapPartView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _characterPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("character_ph");
            _pageStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("page");
            
            var pageNode = rootNode.FindByIdAndVerify<ContainerNode>("page");
            pageNode.AddEventHandler("rewardFly", (Event _) => StartFinalRewardsFlyRequested());
            pageNode.AddEventHandler("blinkFinalFlyRewards", (Event _) => StartCollectingTierRewards());
            pageNode.AddEventHandler("containerAnim", (Event _) => StartContainerAnimationRequested());
            
            // Read once at construction, so callers can time work against the start animation
            // without playing it.
            StartGameDurationMs = _pageStates.FindStateDuration("start_game");

            // Wraps the rewards states only when that node exists; otherwise RewardsComponent
            // stays null and callers must check for it.
            if (rootNode.FindById<AbstractNode>("rewards_states") != null)
            {
                RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
            }

            // Uses the non-verifying lookup, so this property can be null, in the same way as
            // RewardsComponent.
            FinalRewardsPlaceholder = rootNode.FindById<ContainerNode>("final_rewards_ph");
        }

        public IObstacleTrailCharacterView CharacterView { get; private set; }

        public float StartGameDurationMs { get; }
        
        public IRewardsComponent RewardsComponent { get; }
        
        public ContainerNode FinalRewardsPlaceholder { get; }
        
        public int TransitionType { get; set; }

        public Task ShowIntroAsync() => _pageStates.ToStateAsync("intro");

        public Task PlayStartAsync() => _pageStates.ToStateAsync("start_game");

        public Task PlayFinishAsync() => _pageStates.ToStateAsync("finish_game");

        public void ShowStateWithObstacle() => _pageStates.ToState("static");

        /// <summary>
        /// True only while the page holder is in "regular", a state that none of this class's
        /// methods switch to.
        /// </summary>
        public bool IsStartState() => _pageStates.InState("regular");

        public Task ShowFinalAsync() => _pageStates.ToStateAsync("final");

        /// <summary>
        /// Keeps the reference in CharacterView and attaches the view under "character_ph", so it
        /// renders inside this page.
        /// </summary>
        public void SetCharacterView(IObstacleTrailCharacterView view)
        {
            CharacterView = view;
            _characterPlaceholder.AddChild(CharacterView);
        }
    }
}
