/*
 * Value label for one goal-gate target. It is positioned by progress, given an int value and
 * switched into an updating state, and it exposes the world position where a value fly starts.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerGoalGatesTargetValueView : IContentView
    {
        event Action ValueChangeRequested;

        Vector2D StartFlyValueWorldPosition { get; }

        void SetProgress(float progress);
        void SetValue(int text);
        void SetValueUpdatingState();
    }
}
