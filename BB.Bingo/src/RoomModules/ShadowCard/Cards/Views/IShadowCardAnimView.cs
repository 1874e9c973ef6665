/*
 * Declares a disposable content view with one collection holder and container, plus arrays of
 * holders and containers. Play returns an interval action, and void methods switch badges, titles
 * and containers either all together or by int index.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ShadowCard.Cards.Views
{
    internal interface IShadowCardAnimView : IContentView, IDisposableOwner, IDisposable
    {
        ContainerNode CollectionHolder { get; }
        
        ControlNode CollectionContainer { get; }
        
        ContainerNode[] MultiplyCollectionHolders { get; }
        
        ControlNode[] MultiplyCollectionContainers { get; }
        
        AbstractIntervalAction Play();

        /// <summary>
        /// Default returns void, unlike Play, so there is no action for the caller to schedule.
        /// </summary>
        void Default();
        
        void ShowNewBadge();
        
        void ShowNewBadge(int index);
        
        void HideAllNewBadges();
        
        void ShowCollectionPuzzleTitle();
        
        void ShowCollectionCardTitle();
        
        void ShowCollectionPuzzleContainer();
        
        void ShowCollectionCardsContainer();
        
        void ShowCollectionPuzzleContainer(int index);
        
        void ShowCollectionCardsContainer(int index);
    }
}
