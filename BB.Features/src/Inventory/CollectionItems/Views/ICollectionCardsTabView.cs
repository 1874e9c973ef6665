/*
 * Declares the collection cards tab: a collection items table that also reports level changes and
 * back clicks. It exposes its width, height and reward size, plus placeholders for rewards, the
 * completion view and the collection pass. It sets the city name, subheader and stars progress,
 * switches the reward widget state, and refreshes after the last tier is completed.
 */
using BB.Assets;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Inventory.CollectionItems.Models;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Inventory.CollectionItems.Views
{
	public interface ICollectionCardsTabView : ICollectionItemsTableView, INotifyCityLevelChanged, IDisposable, IContentView, IDisposableOwner
	{
		public event Action BackButtonClicked;

		public int Width { get; }
		public int Height { get; }
		public ContainerNode RewardsPlaceholder { get; }
		public ContainerNode CompletionViewPlaceholder { get; }
		public ContainerNode CollectionPassPlaceholder { get; }
		public Size RewardSize { get; }

		public void SetCityName(string cityName);
		public void SetSubheaderState(SubheaderState state);
		public void SetStarsProgressView(IContentView contentView);

		public void ShowDefaultRewardWidgetState();
		public void ShowCollectionPassRewardWidgetState();

		public void RefreshAfterLastTierCompleted(ITier completedTier);
	}
}
