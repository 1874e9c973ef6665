/*
 * Declares an asynchronous, cancellable factory for the team rules popup, taking the blast-click
 * callback.
 */
using BB.Features.Teams.MainTeamScreen.Rules.View;
using Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.MainTeamScreen.Rules
{
    public interface ITeamRulesViewFactory
    {
        Task<IOperationResult<ITeamRulesPopup>> CreateTeamRulesPopupAsync(Action onBlastClick, CancellationToken token);
    }
}
