/*
 * Ball content view. It can be shown with a boost flag, reset, or put in its ready-to-kick state.
 * It flies to a target node in a given time with an arrow progress and a rebound target, and
 * raises ReadyToKickBall.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerBallView : IContentView
    {
        event Action ReadyToKickBall;

        void Show(bool isBoostActive);
        void SetReadyToKickState();

        void Reset();

        Task FlyAsync(AbstractNode targetNode, int durationMs, float arrowProgress, AbstractNode reboundTargetNode, CancellationToken token);
    }
}
