/*
 * Map milestone view: state, progress, objective type, and an unlock animation. Clicked passes the
 * view itself, so one handler can serve several milestones.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.MapMilestones.Models;
using BB.Features.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.App.Map.Views
{
    public interface IMapMilestoneView : IContentView
    {
        event Action<IMapMilestoneView> Clicked;
        /// <summary>
        /// State is set-only, so the caller has to keep its own copy if it needs to read it back.
        /// </summary>
        MapMilestoneState State { set; }
        AbstractNode ParticleDestination { get; }
        void SetObjectivesCompleted();
        void SetProgress(int current, int max);
        void SetObjectiveType(MapMilestoneObjectiveType type, AppearanceEffect appearance);
        Task ShowUnlockAsync(MapMilestoneObjectiveType type, CancellationToken token);
    }
}
