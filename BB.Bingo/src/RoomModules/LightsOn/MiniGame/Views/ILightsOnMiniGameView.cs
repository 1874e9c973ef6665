/*
 * Declares the lights-on mini-game view contract. It extends the pick mini-game and warning timer
 * views with an awaitable lamp selection animation and a setter that takes normal and super light
 * counts.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Pick;
using BB.Bingo.Common.MiniGame.Timer;

namespace BB.Bingo.RoomModules.LightsOn.MiniGame.Views
{
    internal interface ILightsOnMiniGameView : IPickMiniGameView, IWarningTimerView
    {
        Task PlaySelectLampAnimationAsync(int index, bool isSuperItem, ILightsOnItemAnimationView itemAnimView, List<IContentView> rewards);
        
        void SetLightsStates(int lightsCount, int superLightCount);
    }
}
