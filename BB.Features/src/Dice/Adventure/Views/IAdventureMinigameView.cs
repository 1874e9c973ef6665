/*
 * Declares the adventure minigame view as a minigame view with a Unit result. Its dashboard and
 * goal views have public setters, so both can be assigned after the view is built.
 */
using BB.Assets;
using BB.Features.Dice.Adventure.Views.Dashboard;
using BB.Features.Dice.Common.Views;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Dice.Adventure.Views
{
    internal interface IAdventureMinigameView : IMinigameView, IContentViewWithResult<Unit>
    {
        IAdventureDashboardView Dashboard { get; set; }

        IAdventureGoalView Goal { get; set; }
    }
}
