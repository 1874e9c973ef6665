/*
 * Builds a quest description tile in stages, awaiting each one in turn. The private CreateAsync
 * loads the layout resource at the path the tile resolver gives and binds it to the quest. The
 * public CreateAsync then sets the play button type. Next, BuildRewardsFrameViewAsync makes a
 * rewards frame, and the frame is attached to the tile. After every await the token is checked. A
 * cancelled step disposes whatever was already created and returns an empty result, so callers
 * only get a view once every stage has finished.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Quests.Common;
using BB.Features.Quests.Models;
using BB.Features.Quests.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Views;
using BB.Utils;
using Core;

namespace BB.Features.Quests
{
	public class QuestsDescriptionViewFactory: IQuestsDescriptionViewFactory
	{
		public QuestsDescriptionViewFactory(IUiFactory uiFactory,
			IErrorHandler errorHandler,
			ICreateResourceCommand createResourceCommand,
			IQuestTilePathResolver questTilePathResolver,
			IStyleUiViewFactory styleUiViewFactory)
		{
			_uiFactory = uiFactory;
			_errorHandler = errorHandler;
			_createResourceCommand = createResourceCommand;
			_questTilePathResolver = questTilePathResolver;
			_styleUiViewFactory = styleUiViewFactory;
		}

		public async Task<OperationResult<IQuestDescriptionView>> CreateAsync(QuestModel questModel,
			IViewContext viewContext,
			QuestDescriptionViewSettings settings, 
			CancellationToken token)
		{
			// This is the private overload. It loads the layout and calls ForQuest, or reports a
			// load failure.
			OperationResult<IQuestDescriptionView> descriptionViewOperationResult = await CreateAsync(questModel, viewContext, token);
			
			if (descriptionViewOperationResult.IsCancelled || token.IsCancellationRequested)
			{
				descriptionViewOperationResult.DisposeIfCompleted();
				return new OperationResult<IQuestDescriptionView>();
			}
			
			IQuestDescriptionView view = descriptionViewOperationResult.Result;
			// A failed layout load is not completed, so IsCancelled above has already returned.
			view.SetPlayButtonType(settings.PlayButtonType);
			
			OperationResult<IQuestRewardsFrame> rewardsFrame = await BuildRewardsFrameViewAsync(questModel, token);
			// By this point the view exists, so on cancellation both the frame result and the view
			// must be disposed.
			if (rewardsFrame.IsCancelled || token.IsCancellationRequested)
			{
				rewardsFrame.DisposeIfCompleted();
				view.Dispose();
				return new OperationResult<IQuestDescriptionView>();
			}

			view.SetRewardsFrame(rewardsFrame.Result);
			return new OperationResult<IQuestDescriptionView>(view);
		}

		/// <summary>
		/// The frame shows either a styled reward banner, when the model has one, or the plain
		/// rewards list.
		/// </summary>
		private async Task<OperationResult<IQuestRewardsFrame>> BuildRewardsFrameViewAsync(QuestModel questModel, CancellationToken token)
		{
			// The frame is created before the branch, so it is returned in every non-cancelled
			// case.
			IQuestRewardsFrame view = _uiFactory.Create<IQuestRewardsFrame>(true);

			if (questModel.RewardBanner != null)
			{
				var styleUiModel = questModel.RewardBanner.QuestStyleUi;
				IOperationResult<IStyleUiView> styleUiViewOperationResult = 
					await _styleUiViewFactory.CreateViewAsync(styleUiModel, token);
				if (token.IsCancellationRequested)
				{
					styleUiViewOperationResult.DisposeIfCompleted();
					return new OperationResult<IQuestRewardsFrame>();
				}

				// If the styled view fails, the error is logged and the frame is still returned,
				// without a banner and without the rewards list.
				if (styleUiViewOperationResult.IsCompleted)
				{
					IStyleUiView styleUiView = styleUiViewOperationResult.Result;
					view.WithStyledRewardBanner(styleUiView);
				}
				else
				{
					Log.Error($"Unable to create StyleUi {styleUiModel} for quest (id = {questModel.Id}) in quests screen");
				}
			}
			else
			{
				view.WithRewards(questModel.Rewards);
			}

			return new OperationResult<IQuestRewardsFrame>(view);
		}

		/// <summary>
		/// Loads the tile resource for the layout asset. On success the result is bound to the
		/// quest model. On failure the error handler is told, and the failed result is returned
		/// unchanged so the caller can see it did not complete.
		/// </summary>
		private async Task<OperationResult<IQuestDescriptionView>> CreateAsync(QuestModel questModel,
			IViewContext viewContext, 
			CancellationToken token)
		{
			OperationResult<IQuestDescriptionView> viewResult = await CreateViewAsync(questModel.Layout.Asset, viewContext, token);
			if (token.IsCancellationRequested)
			{
				viewResult.DisposeIfCompleted();
				return new OperationResult<IQuestDescriptionView>();
			}

			if (viewResult.IsCompleted)
			{
				viewResult.Result.ForQuest(questModel);
			}
			else
			{
				// The message names the quest id and the layout asset, so the failing resource can
				// be traced.
				var message = "Loading of quest layout resource was failed. QuestId: " + questModel.Id + ", layout: " + questModel.Layout.Asset;
				var errorReporter = new ReportableError(16602, message)
				{
					DomainMessage = message
				};
				_errorHandler.Handle(errorReporter);
			}

			return viewResult;
		}

		private Task<OperationResult<IQuestDescriptionView>> CreateViewAsync(string questTileType,
			IViewContext viewContext, CancellationToken token)
		{
			// The layout asset name goes through the tile resolver to become a resource path,
			// which is then loaded with the default download settings.
			return _createResourceCommand.ExecuteAsync<IQuestDescriptionView>(_questTilePathResolver.Resolve(questTileType), DownloadSettings.Default, viewContext, token);
		}

		/// <summary>
		/// The logger is static, so every factory instance shares it.
		/// </summary>
		private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("QuestsDescriptionViewFactory");
		private readonly IUiFactory _uiFactory;
		private readonly IErrorHandler _errorHandler;
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IQuestTilePathResolver _questTilePathResolver;
		private readonly IStyleUiViewFactory _styleUiViewFactory;
	}
}
