/*
 * Shows the pick-pack popups: a recomplete popup, a stage-complete popup with reward skins and a
 * card for each sticker of the stage, and an album-complete popup with reward skins. Each popup is
 * built by a ViewFactoryFlow that creates the view for the current theme and adds setup steps,
 * then shown through the shared popup command with a showing behavior. The stage and album popups
 * go through one helper. It adds an optional share choice, shows the popup, handles save-up
 * rewards while music is registered as uncontrolled playback, and runs feedpost sharing only when
 * the player picked share.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Factories;
using BB.Features.PickPack.Views.Cards;
using BB.Features.PickPack.Views.Popups;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame;
using BB.Features.Utils;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.Features.PickPack.Commands
{
    // ReSharper disable once ClassTooBig
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class PickPackShowPopupCommand : IPickPackShowPopupCommand
    {
        #region Constructors

        public PickPackShowPopupCommand(
            IFeedpostSharingCommand feedpostSharingCommand,
            IRewardsHandler rewardsHandler,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IPickPackDataContext context,
            IPickPackViewsFactory viewsFactory,
            Func<ShowingBehaviorFactory> showingBehaviorFactoryFunc,
            IShowPopupCommand showPopupCommand,
            IMusicCoordinator musicCoordinator,
            AuthenticatedSession authenticatedSession)
        {
            _feedpostSharingCommand = feedpostSharingCommand;
            _rewardsHandler = rewardsHandler;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _context = context;
            _viewsFactory = viewsFactory;
            _showingBehaviorFactoryFunc = showingBehaviorFactoryFunc;
            _showPopupCommand = showPopupCommand;
            _musicCoordinator = musicCoordinator;
            _authenticatedSession = authenticatedSession;
        }

        #endregion

        #region IPickPackShowPopupCommand Members

        /// <summary>
        /// The behavior is built once, before any child context exists, and captured by Inner.
        /// ExecuteInChildAsync calls Inner with the child context. This popup gets the default show
        /// and hide settings and no sharing option, and its Unit result carries no data beyond the
        /// outcome.
        /// </summary>
        public Task ShowRecompletePopupAsync(IViewContext viewContext, CancellationToken token)
        {
            var showingBehavior = _showingBehaviorFactoryFunc()
                .Setup(SetupDefaultShowingSettings)
                .Create();

            Task<IOperationResult<Unit>> Inner(IViewContext ctx)
            {
                var factory = new ViewFactoryFlow<IRecompletePopupView>(
                    () => _viewsFactory.CreateRecompletePopupViewAsync(_context.ThemeName, token), token,
                    "Create recomplete popup");

                return _showPopupCommand.CreateAndShowPopupAsync<IRecompletePopupView, Unit>(factory, ctx, token, showingBehavior);
            }

            return viewContext.ExecuteInChildAsync<IOperationResult<Unit>>(Inner);
        }

        /// <summary>
        /// The factory is passed without SetupDefaultShowingSettings, so unlike the album popup
        /// only the helper's sharing setup is applied. stageRewards is passed where a
        /// ProcessedRewardsModel is expected, so its Rewards and Feedpost drive the save-up and
        /// share steps.
        /// </summary>
        public Task ShowStageCompletePopupAsync(StageRewardsModel stageRewards, ControllerBase controller)
        {
            return ShowPopupWithRewardsAndSharingAsync(nameof(ShowStageCompletePopupAsync), InnerFuncAsync, _showingBehaviorFactoryFunc(),
                stageRewards, controller);

            // Adapts the stage popup to the helper's signature; the helper supplies the
            // sharing-enabled behavior, the child context and the controller's stop token.
            Task<IOperationResult<Unit>> InnerFuncAsync(IShowingBehavior behavior, IViewContext ctx, CancellationToken token)
            {
                return CreateAndShowStageCompletePopupAsync(stageRewards, behavior, ctx, token);
            }
        }

        public Task ShowAlbumCompletePopupAsync(ProcessedRewardsModel processedRewards, ControllerBase controller)
        {
            // Sounds on show and fades on hide are set here; the helper then adds the sharing
            // option before creating the behavior.
            var factory = _showingBehaviorFactoryFunc().Setup(SetupDefaultShowingSettings);

            return ShowPopupWithRewardsAndSharingAsync(nameof(ShowAlbumCompletePopupAsync), InnerFuncAsync, factory, processedRewards, controller);

            Task<IOperationResult<Unit>> InnerFuncAsync(IShowingBehavior behavior,
                IViewContext ctx, CancellationToken token)
            {
                return CreateAndShowAlbumCompletePopupAsync(behavior, processedRewards, ctx, token);
            }
        }

        #endregion

        #region Private Methods

        private Task<IOperationResult<Unit>> CreateAndShowAlbumCompletePopupAsync(
            IShowingBehavior showingBehavior,
            ProcessedRewardsModel processedRewardsModel,
            IViewContext viewContext,
            CancellationToken token)
        {
            // The view is created for the current theme, and its rewards component is then filled
            // with the reward skins through the setup command.
            var factory = new ViewFactoryFlow<IAlbumCompletePopupView>(
                    () => _viewsFactory.CreateAlbumCompletePopupViewAsync(_context.ThemeName, token), token,
                    "Create album complete popup")
                    .WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.RewardsComponent,
                    processedRewardsModel.Skins, token));

            return _showPopupCommand.CreateAndShowPopupAsync<IAlbumCompletePopupView, Unit>(factory, viewContext, token, showingBehavior);
        }

        private Task<IOperationResult<Unit>> CreateAndShowStageCompletePopupAsync(StageRewardsModel stageRewards,
            IShowingBehavior showingBehavior, IViewContext viewContext,
            CancellationToken token)
        {
            // The chain creates the view for the theme, fills its StageRewards component with the
            // skins, passes the stage id to SetStage, and builds the sticker set as a sub-item
            // whose views are handed to SetStickers.
            var factory = new ViewFactoryFlow<IStageCompletePopupView>(
                    () => _viewsFactory.CreateStageCompletePopupViewAsync(_context.ThemeName, token), token,
                    "Create stage complete popup")
                .WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.StageRewards, stageRewards.Skins, token))
                .WithVoid(v => v.SetStage(stageRewards.StageId))
                .WithSubItem(
                    () => CreateAlbumStickersViewsAsync(stageRewards.StageId, token),
                    (v, set) => v.SetStickers(set.Views)
                );

            return _showPopupCommand.CreateAndShowPopupAsync<IStageCompletePopupView, Unit>(factory, viewContext, token, showingBehavior);
        }

        /// <summary>
        /// One flow is built for each sticker that _context.GetStickers returns for this stage.
        /// Each flow creates a card for the stage, attaches the icon view made from the sticker id,
        /// and sets rarity, name and a type flag of true. CreateAllOrDisposeAsync combines the flow
        /// results into one ViewsSet result.
        /// </summary>
        private Task<IOperationResult<ViewsSet<IAlbumStickerView>>> CreateAlbumStickersViewsAsync(int stageId, CancellationToken token)
        {
            return ViewsSetHelper.CreateAllOrDisposeAsync(_context.GetStickers(stageId)
                .Select(s => new ViewFactoryFlow<IAlbumStickerView>(
                        () => _viewsFactory.CreateAlbumStickerViewAsync(stageId, _context.ThemeName, token), token,
                        $"Setup sticker card ({s.Id})")
                    .WithSubItem(
                        () => _viewsFactory.CreateStickerIconViewAsync(s.Id, _context.ThemeName, token),
                        (v, i) => v.AddIcon(i)
                    )
                    .WithVoid(v => v.SetRarity(s.Rarity))
                    .WithVoid(v => v.SetName(s.Name))
                    .WithVoid(v => v.SetType(true))
                    .RunAsync()), token);
        }

        private async Task ShowPopupWithRewardsAndSharingAsync(string name,
            Func<IShowingBehavior, IViewContext, CancellationToken, Task<IOperationResult<Unit>>> showPopupFunc,
            ShowingBehaviorFactory showingBehaviorFactory,
            ProcessedRewardsModel processedRewards, ControllerBase controller)
        {
            // Captured by the sharing callback, which sets it while the popup is shown; the share
            // step's condition is a lambda, so it reads the value when the flow evaluates it, not
            // now.
            var isShareSelected = false;
            // Sharing is offered only when the session supports it and there is a feedpost; for
            // example, SupportsSharing true with an empty feedpost gives no share option.
            var supportsSharing = _authenticatedSession.SupportsSharing && !processedRewards.Feedpost.IsEmpty;

            var showingBehavior = showingBehaviorFactory
                .WithSharing(v => isShareSelected = v, supportsSharing)
                .Create();

            // The child context is disposed once the flow ends, whether it finishes or throws.
            using (var childContext = controller.ViewContext.CreateChild())
            {
                // The steps run under the controller's stop token, and the calling method's name
                // labels the flow. The share step repeats the feedpost IsEmpty check and runs only
                // if the player selected share.
                await new Flow(controller.StopToken, name)
                    .WithTask(() => showPopupFunc(showingBehavior, childContext, controller.StopToken))
                    .WithTask(() => HandleSaveUpRewardsAsync(processedRewards, controller))
                    .WithTask(() => _feedpostSharingCommand.ExecuteAsync(controller, processedRewards.Feedpost),
                        () => isShareSelected && !processedRewards.Feedpost.IsEmpty)
                    .Run();
            }
        }

        private async Task HandleSaveUpRewardsAsync(ProcessedRewardsModel processedRewards, ControllerBase controller)
        {
            // The uncontrolled-playback registration is held for the whole reward handling and
            // released by the using block on completion or exception.
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                await _rewardsHandler.HandleSaveUpRewardsAsync(controller, processedRewards.Rewards);
            }
        }

        /// <summary>
        /// Applied to the recomplete and album popups only; the stage popup's behavior does not get
        /// it.
        /// </summary>
        private static void SetupDefaultShowingSettings(GenericShowingBehavior b)
        {
            b.ShowOptions = ShowingBehaviorOptions.Sounds;
            b.HideOptions = ShowingBehaviorOptions.Fades;
        }

        #endregion

        #region Private Fields

        private readonly AuthenticatedSession _authenticatedSession;
        private readonly IPickPackDataContext _context;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IPickPackViewsFactory _viewsFactory;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        /// <summary>
        /// Invoked on every show rather than stored as one factory, so each popup builds its
        /// behavior from its own call result.
        /// </summary>
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactoryFunc;

        #endregion
    }
}
