/*
 * Declares a clickable milestone view with an objective type and ready flag, progress as min,
 * current and max, a completed state, and a star placeholder point.
 */
using System;
using BB.Assets;
using BB.Features.MapMilestones.Models;
using Monosyne;

namespace BB.App.Facelift.World.Islands.Views
{
    public interface IIslandMilestoneView : IContentView
    {
        event Action Clicked;
        
        void SetObjective(MapMilestoneObjectiveType objective, bool ready);
        void SetProgress(int min, int current, int max);

        void SetCompleted();

        Vector2D GetStarPlaceholder(IContentView view);
    }
}
