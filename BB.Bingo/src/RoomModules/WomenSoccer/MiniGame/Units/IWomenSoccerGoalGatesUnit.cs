/*
 * Turns a float aim progress into goal-gate outcomes: the selected aim, the ball's fly and rebound
 * target nodes, and the pointer-related lookups. InitTargets takes a tier's targets, its number
 * and whether boost values apply. GetActualAimProgress goes the other way, producing a progress
 * from points and target numbers.
 */
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal interface IWomenSoccerGoalGatesUnit : IDisposable
    {
        void ApplyBoostState(bool isBoostActive);
        void InitTargets(IReadOnlyList<WomenSoccerTargetModel> targets, int tierNumber, bool useBoostValues);
        WomenSoccerAimingResultModel SelectAim(float aimProgress);
        AbstractNode GetBallFlyTarget(float aimProgress);
        AbstractNode GetBallReboundTarget(float aimProgress);
        /// <summary>
        /// Takes the selected points, the selected target and the target actually reached, and
        /// returns a single aim progress for them.
        /// </summary>
        float GetActualAimProgress(int selectedPoints, int selectedTargetNumber, int actualTargetNumber);
        Task PlayBallReboundAnimationAsync(int animationDelayMs, CancellationToken token);
        Vector2D GetTargetValueStartFlyPosition(int targetNumber);
        Task ShowBoostTargetValuesAnimatedAsync(CancellationToken token);
        Task ShowGoalAnimationAsync(CancellationToken token);
    }
}
