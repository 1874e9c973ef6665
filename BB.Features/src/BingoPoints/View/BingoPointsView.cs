using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

// ReSharper disable InconsistentNaming
#pragma warning disable 67

namespace BB.Features.BingoPoints.View
{
    /// <summary>
    /// Bingo Points popup controller
    /// </summary>
    public class BingoPointsView : PopupWithFrame<Unit>, IBingoPointsView
    {
        /// <summary>
        /// Empty default handlers let the view raise events without null checks.
        /// </summary>
        public event Action<int> CollectReward = _ => { };
        public event Action CollectAllRewards = () => { };
        public event Action InviteFriends = () => { };

        private readonly AbstractButtonNode _collect;
        private readonly ProgressBarNode _progressMain;
        private readonly AbstractTextRendererNode _timer;
        private readonly AbstractTextRendererNode _pointsTxt;
        private readonly IControlComponentHolder _pagesStates;
        private readonly AbstractTextRendererNode _dateText;
        private readonly System.Collections.Generic.Dictionary<int, BingoPointsRewardItemView> _rewardsBagWrapper;

        public BingoPointsView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager, uiFactory)
        {
            Title = "Bingo points";

            _progressMain = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_main");
            _timer = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer");
            _pointsTxt = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("points_txt");
            _pagesStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pages");
            _dateText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("date_txt");

            // There are 5 bags in popup 
            _rewardsBagWrapper = rootNode.GetNodesDictionaryByIndexFormat<AbstractButtonNode>("bag{0}")
            .ToDictionary(
                x => x.Key + 1,
                x => CreateRewardItem(x.Key + 1, x.Value)
            );

            // Button collect all 5 bags
            _collect = rootNode.FindByIdAndVerify<AbstractButtonNode>("collect");
            _collect.Clicked += () => CollectAllRewards();

            // button open Invite FriendComponent popup
            var invite = rootNode.FindByIdAndVerify<AbstractButtonNode>("invite");
            invite.Clicked += () => InviteFriends();
        }

        public void InactivateRewardBag(int bagId)
        {
            // Bag lookups throw for an id that has no bag node in the prefab.
            _rewardsBagWrapper[bagId].MarkAsInactive();
        }

        public void ActivateRewardBag(int bagId)
        {
            _rewardsBagWrapper[bagId].MarkAsActive();
        }

        /// <summary>
        /// Sets progress bar level
        /// </summary>
        /// <param name="current">Progress level</param>
        /// <param name="total">Progress max level</param>
        public void SetProgressInfo(float current, int total)
        {
            _progressMain.Numeric.Min = 0;
            _progressMain.Numeric.Max = total;
            _progressMain.Numeric.Value = current;
        }

        /// <summary>
        /// Set countdown to bags reward time
        /// </summary>
        /// <param name="value"></param>
        public void SetCountdown(TimeSpan value)
        {
            // Days are shown with no month or year component, and seconds are dropped, so the text
            // changes at most once a minute.
            _timer.SetText($"{value.Days:D2}d {value.Hours:D2}h {value.Minutes:D2}m");
        }

        /// <summary>
        /// Blocks collect button if all bags colected
        /// </summary>
        public void InactivateCollectButton()
        {
            _collect.ToState("dis");
        }

        /// <summary>
        /// Activates collect button if at least one 
        /// bag is available to collect
        /// </summary>
        public void ActivateCollectButton()
        {
            _collect.ToState("up");
        }

        /// <summary>
        /// Sets close date
        /// </summary>
        /// <param name="date"></param>
        public void SetCloseDate(DateTime date)
        {
            // Invariant culture keeps the month name in English, matching the English ordinal, for
            // example "March 3rd".
            _dateText.SetText($"{date.ToString("MMMM ", CultureInfo.InvariantCulture) }{Humanizer.ToOrdinal(date.Day)}");
        }

        /// <summary>
        /// Sets value that needed to unlock future reward
        /// </summary>
        /// <param name="value"></param>
        public void ShowRemainingPoints(int value)
        {
            _pointsTxt.SetText($"{value.ToCommaSeparatedString()} {Humanizer.ToQuantity(value, "point")} left to earn your next bonus!");
            // page0 shows the remaining points, page1 hides them, and page2 shows the
            // all-bags-reached text.
            _pagesStates.ToState("page0");
        }

        public void HideRemainingPoints()
        {
            _pagesStates.ToState("page1");
        }

        /// <summary>
        /// Marks bag as collected
        /// </summary>
        /// <param name="bagId"></param>
        public void MarkBagAsCollected(int bagId)
        {
            _rewardsBagWrapper[bagId].MarkAsCollected();
        }

        /// <summary>
        /// Sets bag reward
        /// </summary>
        public void SetBagReward(int bagId, long reward)
        {
            _rewardsBagWrapper[bagId].SetRewardText(reward);
        }

        /// <summary>
        /// Plays reward collection animations
        /// </summary>
        public async Task PlayCollectingAnimationAsync(int[] ids)
        {
            foreach (var id in ids)
            {
                _rewardsBagWrapper[id].DisableButton();
            }

            foreach (var id in ids)
            {
                var bag = _rewardsBagWrapper[id];
                bag.EnableButton();
                await bag.ShowCollectionAnimationAsync();
            }
        }

        /// <summary>
        /// Shows info that all rewards were colected
        /// </summary>
        public void SetAllBagsReachedText()
        {
            _pagesStates.ToState("page2");
        }

        private BingoPointsRewardItemView CreateRewardItem(int id, AbstractButtonNode item)
        {
            var newItem = new BingoPointsRewardItemView(id, item);
            newItem.ItemClicked += i =>
            {
                CollectReward(i);
            };

            return newItem;
        }
    }
}
