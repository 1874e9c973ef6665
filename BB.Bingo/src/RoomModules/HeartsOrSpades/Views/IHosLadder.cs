/*
 * Contract for the Hearts or Spades ladder: level views, a layer for flying rewards, and promo
 * banners by index when supported. Actions activate or win a level by index and turn on lights.
 * ToLightsWin and TurnOnLights act immediately instead.
 */
using System.Collections.Generic;
using BB.Assets;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Views
{
    internal interface IHosLadder
    {
        IReadOnlyList<IHosLadderLevel> LevelsViews { get; }

        ContainerNode FlyRewardLayer { get; }

        bool ArePromoBannersSupported { get; }

        IHosLadderBannerComponent GetPromoBanner(int index);

        AbstractAction GetActivateLevelAction(int index);
        AbstractAction GetWinLevelAction(int levelIndex);

        AbstractAction GetTurnOnLightsAction(int index);

        void ToLightsWin();
        void TurnOnLights(int index);
    }
}
