/*
 * Builds the duel finish popup. It loads the popup resource from the path resolved from the
 * event's theme name, then configures the view in a chain of steps that read the shared data
 * context. The steps set the win or lose state and fill the user profile. The opponent profile is
 * filled only for real duels. The last step either hides the rewards or sets up the rewards
 * component with the skins from the module info provider.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Commands;
using BB.Features.Pvp.Duel.Modules.DuelFinish;
using BB.Features.Pvp.Duel.Modules.DuelFinish.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.DuelFinish.Factories
{
    internal class PvpDuelFinishViewsFactory : IPvpDuelFinishViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPvpPathResolver _pathResolver;
        private readonly IPvpDataContext _dataContext;
        private readonly IPvpSetupUserProfileCommand _setupUserProfileCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IPvpDuelFinishModuleInfoProvider _infoProvider;

        public PvpDuelFinishViewsFactory(ICreateResourceCommand createResourceCommand, IPvpPathResolver pathResolver,
            IPvpDataContext dataContext, IPvpSetupUserProfileCommand setupUserProfileCommand,
            ISetupRewardsComponentCommand setupRewardsComponentCommand, IPvpDuelFinishModuleInfoProvider infoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _dataContext = dataContext;
            _setupUserProfileCommand = setupUserProfileCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// The same token is handed to the flow, the resource load and the rewards setup.
        /// </summary>
        public Task<IOperationResult<IPvpDuelFinishPopupView>> CreateDuelFinishPopupAsync(
            CancellationToken token)
        {
            // Each With step receives the created view, and the optional second lambda is the
            // condition for that step. ShowDuelRewards selects exactly one of HideRewards or the
            // rewards setup. A null Winner counts as a loss, so a duel without a winner shows the
            // lose state.
            return new ViewFactoryFlow<IPvpDuelFinishPopupView>(
                            () => _createResourceCommand.ExecuteAsync<IPvpDuelFinishPopupView>(
                                    _pathResolver.ResolveDuelFinishPopupViewPath(_dataContext.Event.ThemeName), DownloadSettings.Default, token)
                                .AsInterfaceAsync<IPvpDuelFinishPopupView>(), token,
                    "Create duel finish popup")
                .WithVoid(v => v.SetDuelResult(_dataContext.Event.CurrentDuel.Winner?.IsCurrentUser ?? false))
                .WithVoid(v => _setupUserProfileCommand.Execute(_dataContext.Event.User, v.UserProfile))
                .WithVoid(v => _setupUserProfileCommand.Execute(_dataContext.Event.CurrentDuel.Opponent, v.OpponentProfile), 
                        () => _dataContext.Event.CurrentDuel.IsRealDuel)
                .WithVoid(v => v.HideRewards(), () => !_dataContext.Event.CurrentDuel.ShowDuelRewards)
                .WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.RewardsComponent, _infoProvider.RewardSkins, 
                        token), () => _dataContext.Event.CurrentDuel.ShowDuelRewards)
                .RunAsync();
        }
    }
}
