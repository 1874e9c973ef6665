/*
 * A do-nothing implementation of the purchase-cards view and the bingo patterns presentation view.
 * Every node property returns null, every setter and show/hide method has an empty body, and every
 * async method returns an already completed task. Code holding this view can call any member with
 * no visible effect, and its awaits finish at once. The events exist only to satisfy the
 * interfaces: nothing in this class raises them, so handlers attached to them are never called.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.PreGameRack.BingoPatterns;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Models;
using BB.Features.Badges.Views;
using BB.Features.Models.Rewards;
using Monosyne.Contracts;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views
{
    internal class NullPurchaseCardsView : NullContentViewBase, IPurchaseCardsView, IBingoPatternsPresentationView
    {
        public event Action PatternsButtonClicked;
        public event Action<int> CardClicked;
        public event Action BadgeClicked;
        public event Action ContinueClicked;

        /// <summary>
        /// All node properties return null, so a caller that dereferences one needs a real view
        /// instead of this one. TipsViewProxy, for example, subscribes to TipBoxButton.Clicked in
        /// its constructor.
        /// </summary>
        public ButtonNode[] Cards
        {
            get { return null; }
        }

        public EventDetailsView[] EventItems
        {
            get { return null; }
        }

        public ButtonNode BadgeButton
        {
            get { return null; }
        }

        public ContainerNode BadgePlaceholder
        {
            get { return null; }
        }

        public ContainerNode MiniGamePlaceholder
        {
            get { return null; }
        }

        public ContainerNode SecondChanceBadgePlaceholder
        {
            get { return null; }
        }

        public MultilineBitmapTextNode TipTextNode
        {
            get { return null; }
        }

        public ButtonNode TipBoxButton
        {
            get { return null; }
        }

        public ButtonNode InfoButton
        {
            get { return null; }
        }

        public ContainerNode PatternsPlaceholder
        {
            get { return null; }
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        /// <summary>
        /// Returns a completed task without reading selectedIndex, so any index, even a negative or
        /// out-of-range one, is accepted.
        /// </summary>
        public Task PlayChooseCardAnimationAsync(int selectedIndex)
        {
            return Task.CompletedTask;
        }

        public void Reset()
        {
        }

        public void SetXpText(string text)
        {
        }

        public void SetCoinsText(string text)
        {
        }

        public void SetCreditsText(string text)
        {
        }

        public void SetNewCardCost(string text)
        {
        }

        public void SetLevelText(string text)
        {
        }

        /// <summary>
        /// Ignores cardsInfo entirely, so a null or empty array behaves the same as a full one.
        /// </summary>
        public void FillCards(PurchaseCardInfo[] cardsInfo)
        {
        }

        public void EnableCards()
        {
        }

        public void DisableCards()
        {
        }

        public void SetHeaderText(string text)
        {
        }

        /// <summary>
        /// Both the text and the count are ignored.
        /// </summary>
        public void SetTournamentHeaderText(string text, int count)
        {
        }

        public void SetSubHeaderText(string text)
        {
        }

        public void SetBottomText(string text)
        {
        }

        public void SetBackgroundStyle(BackgroundStyleType styleType)
        {
        }

        public void ShowNewSegmentInfoTab()
        {
        }

        public void ShowInformationTab()
        {
        }

        public void ShowSelectCardsTab()
        {
        }

        /// <summary>
        /// The task is already completed, so code awaiting it continues synchronously on the same
        /// call.
        /// </summary>
        public Task ShowWaitGameTabAsync()
        {
            return Task.CompletedTask;
        }

        public void ShowEventsInfo()
        {
        }

        public void HideEventsInfo()
        {
        }

        public void SetPatternsText(string patternsText)
        {
        }

        public void ShowTipBox()
        {
        }

        public void HideTipBox()
        {
        }

        /// <summary>
        /// The mini game show and hide calls complete immediately, with no animation to wait for.
        /// </summary>
        public Task ShowMiniGameAsync()
        {
            return Task.CompletedTask;
        }

        public Task HideMiniGameAsync()
        {
            return Task.CompletedTask;
        }

        public void ShowTournamentTab(RewardType scoreType, int[] scores)
        {
        }
    }
}
