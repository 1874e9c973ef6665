/*
 * Holds what one reward card shows: a title, a description and two factories that build image
 * views for a given size. Cards sort by reward type using the default comparer for RewardType, so
 * sorting a list of these orders the cards by type, not by the order they were added.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common
{
    internal class RoundResultExtendedViewModel : ViewModelBase, IComparable<RoundResultExtendedViewModel>
    {
        private readonly RewardType _rewardType;

        public readonly string Title;
        public readonly string Description;
        /// <summary>
        /// Each factory gets the size of its placeholder. A null factory hides that image slot on
        /// the card.
        /// </summary>
        public readonly Func<Size, IContentView> TopContentViewFactory;
        public readonly Func<Size, IContentView> BottomContentViewFactory;

        public RoundResultExtendedViewModel(
            RewardType rewardType,
            string title = null,
            string description = null,
            Func<Size, IContentView> topContentViewFactory = null,
            Func<Size, IContentView> bottomContentViewFactory = null)
        {
            _rewardType = rewardType;
            Title = title;
            Description = description;
            TopContentViewFactory = topContentViewFactory;
            BottomContentViewFactory = bottomContentViewFactory;
        }

        public int CompareTo(RoundResultExtendedViewModel other)
        {
            return Comparer<RewardType>.Default.Compare(_rewardType, other._rewardType);
        }
    }
}
