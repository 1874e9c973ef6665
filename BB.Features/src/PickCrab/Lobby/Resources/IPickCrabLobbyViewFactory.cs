/*
 * Builds the lobby, rules and level-complete popups asynchronously inside operation results.
 * Through its base interfaces it also serves as a progress-pass milestone and popup view factory.
 * None of its methods takes a theme name, and only the lobby and rules methods take a view
 * context.
 */
using BB.Features.PickCrab.Lobby.Resources.Popups;
using BB.Features.PickCrab.Lobby.Resources.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Factories;
using BB.Controllers;
using Core;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickCrab.Lobby.Resources
{
    internal interface IPickCrabLobbyViewFactory
        : IProgressPassMilestoneViewFactory, IProgressPassPopupViewFactory
    {
        Task<IOperationResult<IPickCrabLobbyPopupView>> CreateLobbyPopupViewAsync(IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IPickCrabRulesPopupView>> CreateRulesPopupViewAsync(IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IPickCrabLevelCompletePopupView>> CreateLevelCompletePopupViewAsync(CancellationToken token);
    }
}
