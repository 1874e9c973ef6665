/*
 * Creates the team rules popup by loading the resource at the resolved path with default download
 * settings. It then wires the supplied click action into the popup before returning it.
 */
using System.Threading.Tasks;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Teams.MainTeamScreen.Rules.View;
using Core;

namespace BB.Features.Teams.MainTeamScreen.Rules
{
    public class TeamRulesViewFactory : ITeamRulesViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ITeamRulesPathResolver _pathResolver;

        public TeamRulesViewFactory(ICreateResourceCommand createResourceCommand, ITeamRulesPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public async Task<IOperationResult<ITeamRulesPopup>> CreateTeamRulesPopupAsync(System.Action onBlastClick, System.Threading.CancellationToken token)
        {
            var result = 
                await _createResourceCommand.ExecuteAsync<ITeamRulesPopup>(_pathResolver.ResolveTeamRulesViewPath(), DownloadSettings.Default, token);

            // A popup is returned only when loading completed and the token was not cancelled, and
            // its click action is already set by the time the caller receives it.
            if (!token.IsCancellationRequested && result.IsCompleted)
            {
                var popup = result.Result;
                popup.SetAction(onBlastClick);
                return new OperationResult<ITeamRulesPopup>(popup);
            }
            
            // Every other case returns the parameterless result, which holds no popup.
            return new OperationResult<ITeamRulesPopup>();
        }
    }
}
