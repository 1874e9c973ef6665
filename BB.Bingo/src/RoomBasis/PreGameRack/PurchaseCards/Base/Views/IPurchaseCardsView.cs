/*
 * Describes the pre-game card purchase screen as events, exposed scene nodes and setter methods. A
 * presenter can listen for card, badge and continue clicks, and push text, card data and tab
 * changes into the view. It also inherits the patterns presentation view, so one object fills both
 * roles. Its placeholders are exposed as container nodes, so callers can attach other content to
 * them.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.BingoPatterns;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Models;
using BB.Features.Badges.Views;
using BB.Features.Models.Rewards;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views
{
    public interface IPurchaseCardsView : IBingoPatternsPresentationView, IContentView, IDisposableOwner
    {
        /// <summary>
        /// Carries an int for the clicked card, the same type PlayChooseCardAnimationAsync takes as
        /// its selected index.
        /// </summary>
        event Action<int> CardClicked;

        event Action BadgeClicked;

        event Action ContinueClicked;

        // Content
        ButtonNode[] Cards { get; }

        EventDetailsView[] EventItems { get; }

        ButtonNode BadgeButton { get; }

        ContainerNode BadgePlaceholder { get; }

        ContainerNode MiniGamePlaceholder { get; }

        ContainerNode SecondChanceBadgePlaceholder { get; }

        MultilineBitmapTextNode TipTextNode { get; }

        ButtonNode TipBoxButton { get; }

        ButtonNode InfoButton { get; }

        void Show();

        void Hide();

        Task PlayChooseCardAnimationAsync(int selectedIndex);

        void Reset();

        void SetXpText(string text);

        void SetCoinsText(string text);

        void SetCreditsText(string text);

        void SetNewCardCost(string text);

        void SetLevelText(string text);

        /// <summary>
        /// Takes the same PurchaseCardInfo array type that ICardsInfoProvider.GetCardsInfo returns.
        /// </summary>
        void FillCards(PurchaseCardInfo[] cardsInfo);

        void EnableCards();

        void DisableCards();

        void SetHeaderText(string text);

        /// <summary>
        /// Unlike SetHeaderText, this also takes an int count.
        /// </summary>
        void SetTournamentHeaderText(string text, int count);

        void SetSubHeaderText(string text);

        void SetBottomText(string text);

        void SetBackgroundStyle(BackgroundStyleType styleType);

        void ShowNewSegmentInfoTab();

        void ShowInformationTab();

        void ShowSelectCardsTab();

        /// <summary>
        /// Unlike the other tab switches, this returns a Task, so callers can await it before
        /// continuing.
        /// </summary>
        Task ShowWaitGameTabAsync();

        void ShowEventsInfo();

        void HideEventsInfo();

        void SetPatternsText(string patternsText);

        void ShowTipBox();

        void HideTipBox();

        Task ShowMiniGameAsync();

        Task HideMiniGameAsync();

        void ShowTournamentTab(RewardType scoreType, int[] scores);
    }
}
