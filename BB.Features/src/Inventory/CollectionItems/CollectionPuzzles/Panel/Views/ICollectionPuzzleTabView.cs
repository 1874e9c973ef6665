/*
 * Declares the collection puzzle tab. It has containers for the puzzle, counter, slider and
 * collection pass widget, plus a rewards component. Its setters take the current and previous
 * tiers, the city name, the subheader state, and the stars progress and completion views. The
 * rewards widget can show a tier number, a recomplete state or a tier name, and can switch between
 * its default and collection pass states.
 */
using BB.Assets;
using BB.Features.City.Tiers;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views
{
	public interface ICollectionPuzzleTabView : IContentView, IDisposableOwner, IDisposable
	{
		public event Action BackButtonClicked;

		public ContainerNode PuzzleContainer { get; }
		public ContainerNode CounterContainer { get; }
		public ContainerNode SliderContainer { get; }
		public ContainerNode CollectionPassWidgetContainer { get; }
		public IRewardsComponent RewardsComponent { get; }

		public void SetCityTiersData(ITier currentTier, ITier previousTier);
		public void SetCityName(string cityName);
		public void SetSubheaderState(SubheaderState state);
		public void SetStarsProgressView(IContentView starsProgressView);

		public void SetRewardsWidgetTierState(int tierNumber);
		public void SetRewardsWidgetRecompleteTierState();
		public void SetRewardsWidgetTierName(string tierName);
		public void SetCompletionView(IContentView completionView);

		public void ShowDefaultRewardWidgetState();
		public void ShowCollectionPassRewardWidgetState();
	}
}
