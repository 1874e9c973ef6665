/*
 * Leaderboard tab strip. It raises tab clicks and swipes, holds the tab content placeholder and
 * the class icon's world position, shows the active tab and chef class, and toggles the class
 * level-up indication.
 */
using System;
using Monosyne;
using Monosyne.Input;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal interface IChefLeaderBoardTabsComponent
    {
        event Action<ChefLeaderBoardTabType> TabClicked;
        event Action<SwipeDirection> Swiped;
        
        ContainerNode TabContentPlaceholder { get; }
        Vector2D ChefClassIconWorldPosition { get; }

        void SetActiveTab(ChefLeaderBoardTabType tabType);
        void SetChefClass(int chefClassId);
        void ShowChefClassLevelUpIndication();
        void HideChefClassLevelUpIndication();
    }
}
