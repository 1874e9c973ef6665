/*
 * Lobby view for the standalone round. It raises CityClicked and can show the ImBlitzy tooltip or
 * a finger over the city.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.StandaloneRound.View
{
    internal interface IStandaloneLobbyView : IContentView, IDisposableOwner
    {
        event Action CityClicked;

        void ShowImBlitzyTooltip();
        void ShowFingerOverCity();
    }
}
