/*
 * The postcard popup for a city: a cancellable content view that returns a postcard result and
 * also shows collection pass indication. Callers push state into it through write-only properties
 * and setter methods. The popup reports its appearing, its disappearing with a result, rewards
 * clicks, load requests and play clicks through events. It also exposes containers and a rewards
 * component for other code to fill.
 */
using System;
using BB.Controllers;
using BB.Features.CollectionPass.Indication.Views;
using BB.Features.City.Models;
using BB.Features.Views.Components;
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Postcard.Views
{
    public interface IPostcardPopup : 
        IContentViewWithResult<PostcardResult>,
        ICancallable,
        ICollectionPassIndicationView
    {
        event Action Appeared;
        /// <summary>
        /// Unlike the other events, this one carries data: the postcard result the popup is leaving
        /// with.
        /// </summary>
        event Action<PostcardResult> Disappearing;
        event Action RewardsClicked;
        event Action LoadRequested;
        event Action PlayButtonClicked;
        
        Vector2D P1 { get; }
        Vector2D P2 { get; }
        ContainerNode BadgesContainer { get; }
        ContainerNode ButtonBadgeContainer { get; }
        ContainerNode RewardsContainer { get; }
        ContainerNode StarsContainer { get; }
        BitmapTextNode RewardsTitle { get; }
        Size RewardSize { get; }
        IRewardsComponent RewardsComponent { get; }
        
        /// <summary>
        /// The properties from here down are write-only; values can be set but not read back
        /// through this interface.
        /// </summary>
        CityType CityType { set; }
        int Cost { set; }
        int Players { set; }
        bool BonusVisible { set; }
        bool BonusActive { set; }
        bool Bonus { set; }
        bool CanLoad { set; }
        bool AutoLoad { set; }
        string PostcardUri { set; }

        void SetFeatureBadgeReskin(IContentView reskinView);
        /// <summary>
        /// Leaving out the flag passes false for withAppearAnimation.
        /// </summary>
        void SetUnlocksAt(int level, bool withAppearAnimation = false);
        void SetUnlocksAfterCollectStars(string cityName);
        void SetUnlocksAfterCompleteCity(string cityName);
        void SetLoadCityProgress(float value);
        void SetCollected(int collected, int of);
        /// <summary>
        /// Each tier setter also takes whether the city has only one tier.
        /// </summary>
        void SetCollectionCardTier(int tierNumber, bool cityHasOneTier);
        void SetCollectionPuzzleTier(int tierNumber, bool cityHasOneTier);
        void SetBonusCollectionTier(string tierName, bool cityHasOneTier);
        void SetCollectionTierText(string tierName, bool cityHasOneTier);
        void SetCollectionsVisible(bool isVisible);
        void SetRewardsVisible(bool isVisible);
        void DisplayEarlyAccessLockedControls();
        void DisplayEarlyAccessUnlockedControls();
        void DisplayEliteControls();
        void DisplayBonusElements();
        /// <summary>
        /// As with SetUnlocksAt, the appear animation flag is optional and defaults to false.
        /// </summary>
        void SetUnlocked(bool withAppearAnimation = false);
    }
}
