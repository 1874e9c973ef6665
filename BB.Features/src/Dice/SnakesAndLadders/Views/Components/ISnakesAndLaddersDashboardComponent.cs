/*
 * Adds two awaitable operations, hide and show, on top of IDashboardComponent; callers await the
 * returned Task.
 */
using System.Threading.Tasks;
using BB.Features.Dice.Common.Views.Components;

namespace BB.Features.Dice.SnakesAndLadders.Views.Components
{
    internal interface ISnakesAndLaddersDashboardComponent : IDashboardComponent
    {
        Task HideAsync();
        Task ShowAsync();
    }
}
