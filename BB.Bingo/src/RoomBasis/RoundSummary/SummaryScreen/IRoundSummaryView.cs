/*
 * Round summary screen that shows and hides asynchronously and hosts state views through
 * AddStateView, RemoveStateView and CurrentStateView. It holds round result components that can be
 * looked up by type or by reward type. It exposes containers and points for collections, tiers,
 * puzzle counters and flying rewards, and a frame that shows credits and a city name. Fast forward
 * is set up with a button type and an on state, and toggles are reported through
 * FastButtonClicked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.RoundResults.View.Components;
using ContentSystem.Scenes;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen
{
    public interface IRoundSummaryView : IContentView, IDisposableOwner, INotifyCityLevelChanged
    {
        event Action<bool> FastButtonClicked;

        Size CollectionsPlaceholderSize { get; }

        ControlNode AnnounceRewardAnimationObject { get; }

        ICollectionsTableRoundResultViewComponent CollectionsTableComponent { get; }

        IWheelProgressRoundSummaryComponent WheelProgressComponent { get; }

        IRoundSummaryStateView CurrentStateView { get; }

        ContainerNode CollectionsContainer { get; }

        ContainerNode TiersContainer { get; }

        ContainerNode PuzzleCounterContainer { get; }

        Task ShowAsync();

        Task HideAsync();

        void SetComponents(IEnumerable<IRoundResultViewComponent> components);

        /// <summary>
        /// The generic lookup is constrained to IRoundResultViewComponent, the same type
        /// SetComponents receives.
        /// </summary>
        T GetComponent<T>() where T : IRoundResultViewComponent;

        IRewardRoundResultViewComponent GetComponent(RewardType type);
        
        void InitializeFastForward(FastForwardButtonType buttonType, bool isTurnedOn);

        Vector2D GetFlyRewardStartPoint(RewardType type);

        Vector2D GetRewardAnnouncePoint(RewardType type);

        /// <summary>
        /// IRoundSummaryStateView declares the same Try method with an out Size.
        /// </summary>
        bool TryGetCollectionSize(out Size size);

        void AddStateView(IRoundSummaryStateView stateView);

        void RemoveStateView(IRoundSummaryStateView stateView);

        void SetRoundTime(int timeS);

        void ShowFrame(CollectionSize size);

        void HideFrame();

        void SetRewardInFrame(RewardModel creditsReward);

        void SetCityNameInFrame(string cityName);
        
        void SetCollectionPuzzlePanel(ICollectionsTableRoundResultViewComponent collectionPuzzlePanel);
    }
}
