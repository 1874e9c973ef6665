/*
 * Contract for the main big win wheels screen. It exposes the buttons a caller subscribes to:
 * spin, respin, the collect variants and cancel purchase. It also exposes the containers that hold
 * particles, the city postcard, collection info and collected or finishing items, and per-wheel
 * arrays of containers and particle points. Its awaitable methods show, hide and restore the
 * wheels, toggle the spin and respin dialogs, and run the finish and collection-complete dialogs,
 * so a caller can await each visual step in turn.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Feed.Model;
using BB.Features.LootInformation;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.Common;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Slots.Features.PickGames.WheelBonus.Common.Views;
using Core;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.BigWinWheels.Views
{
    public interface IBigWinWheelsView : ISlotCityView, IContentView, ILootInfoView
    {
        bool AreWheelsHidden { get; }
        ButtonNode SpinButton { get; }
        BitmapTextNode BalanceText { get; }

        ContainerNode ParticlesContainer { get; }
        ContainerNode CityPostcardContainer { get; }
        ContainerNode CollectionInfoContainer { get; }
        ContainerNode RewardSizeContainer { get; }
        ContainerNode CollectedItemsContainer { get; }
        ContainerNode FinishItemsContainer { get; }

        ContainerNode RightParticlesEndPoint { get; }
        ContainerNode LeftParticlesEndPoint { get; }

        ContainerNode[] WheelContainers { get; }
        ContainerNode[] WheelParticlePoints { get; }

        ContainerNode CollectionPanel { get; }

        ButtonNode RespinButton { get; }
        ButtonNode CollectNoShareButton { get; }
        ButtonNode CollectButton { get; }
        ButtonNode CollectOnlyButton { get; }
        ButtonNode CollectShareButton { get; }
        ButtonNode CancelPurchaseButton { get; }
        ContainerNode LootTooltipPlaceholder { get; }

        Task ShowWheelsAsync();
        Task HideWheelsAsync();
        Task RestoreWheelsAsync();

        /// <summary>
        /// Synchronous counterpart to ToggleSpinContainerAsync; it returns nothing to await.
        /// </summary>
        void CollapseSpinContainer();
        Task ToggleSpinContainerAsync(bool isVisible);
        Task ToggleRespinDialogAsync(bool isVisible);

        /// <summary>
        /// The finish and collection-complete dialogs take share and completion flags;
        /// HideFinishDialogAsync takes both so it can close whichever variant was shown.
        /// </summary>
        Task ShowFinishDialogAsync(bool share, long totalWin);
        Task ShowCollectionCompleteAsync(bool wasShare, bool isShare);
        Task HideFinishDialogAsync(bool isCollectionComplete, bool isShare);

        void ToggleCollectionsPanel(bool isVisible);
        void ToggleBackgroundFade(bool isVisible);
        void BlackoutBackground();

        void SetMultiplierValue(int multilpier);
        void ToggleCoinsMultiplierContainer(bool isVisible);

        void TogglePurchaseContainer(bool show);
        /// <summary>
        /// Buttons added and removed here have the same type that
        /// IBigWinWheelsPurchaseProcessor.DecoratePurchaseButtonAsync produces.
        /// </summary>
        void AddPurchaseButton(IBigWinWheelsPurchaseButtonView button);
        void RemovePurchaseButton(IBigWinWheelsPurchaseButtonView button);

        Task ShowMessageAsync(BigWinType winType, long coinsWon);

        /// <summary>
        /// Animates the total win display between two coin amounts held as long, matching the long
        /// win amounts passed to ShowFinishDialogAsync and ShowMessageAsync.
        /// </summary>
        Task AnimateTotalWinAsync(long from, long to);

        void AnimateLeftParticles();
        void AnimateRightParticles();

        /// <summary>
        /// Each respin dialog slot is addressed by wheel index and shows one of three prize forms:
        /// a question mark, a coin amount, or a collection item id with a flag for whether it is
        /// new.
        /// </summary>
        void SetRespinDialogQuestionMark(int wheelIndex);
        void SetRespinDialogCoinsPrize(int wheelIndex, long amount);
        void SetRespinDialogItemPrize(int wheelIndex, int itemId, bool isNew);
    }
}
