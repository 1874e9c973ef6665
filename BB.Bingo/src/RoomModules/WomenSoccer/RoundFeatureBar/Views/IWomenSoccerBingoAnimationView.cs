/*
 * Bingo animation view that plays on request, raises an event when its intro completes, takes the
 * boost state, and gives the world position where flying items start.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar.Views;

internal interface IWomenSoccerBingoAnimationView : IContentView, IDisposableOwner
{
    event Action IntroCompleted;
    
    Vector2D FlyStartWorldPosition { get; }
    
    void Play();
    void SetBoostState(bool isBoostActive);
}
