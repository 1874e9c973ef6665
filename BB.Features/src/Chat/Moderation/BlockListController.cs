/*
 * Drives the popup that lists blocked users and lets the player remove them. RequestParameters
 * must be set first; OnInitialize builds the data model and a popup in the requested mode, and
 * OnStart shows the popup and fetches the list while the popup shows its loading state. It then
 * either fills the rows or shows the empty state. Removing a row raises the data model's
 * RemoveUser event, which OnRemoveUser handles. The controller completes with Unit.Nothing after
 * the popup's show task ends.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.User.Avatar;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.Chat.Moderation
{
	internal class BlockListController : ControllerWithResultBase
	{
		/// <summary>
		/// Holds the list source and the unblock call as delegates, so the controller does not
		/// depend on which service provides or changes the list.
		/// </summary>
		public class Parameters
		{
			public readonly Func<Task<Models.BlockedUserModel[]>> GetBlockList;
			public readonly Func<string, Task> Unblock;
			public readonly Views.BlockListPopupMode PopupMode;

			public Parameters(
				Func<Task<Models.BlockedUserModel[]>> getBlockList,
				Func<string, Task> unblock,
				Views.BlockListPopupMode popupMode)
			{
				GetBlockList = getBlockList;
				Unblock = unblock;
				PopupMode = popupMode;
			}
		}

		private readonly IUiFactory _uiFactory;
		private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

		private Views.IBlockListPopup _blockListPopup;

		/// <summary>
		/// Read in OnInitialize for the popup mode, so it must be assigned before initialization.
		/// </summary>
		public Parameters RequestParameters;

		private BlockListDataModel _blockListDataModel;

		public BlockListController(
			IUiFactory uiFactory,
			IUserAvatarViewModelFactory avatarViewModelFactory,
			IShowPopupCommand showPopupCommand,
			Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
		{
			_uiFactory = uiFactory;
			_avatarViewModelFactory = avatarViewModelFactory;
			_showPopupCommand = showPopupCommand;
			_executionStrategyBuilderFactory = executionStrategyBuilderFactory;
		}

		protected override void OnInitialize()
		{
			_blockListDataModel = new BlockListDataModel(_avatarViewModelFactory);
			_blockListPopup = _uiFactory.Create<Views.IBlockListPopup>(true)
				.WithMode(RequestParameters.PopupMode);
			_blockListPopup.Bindings = new Views.BlockListBindings(_uiFactory);
			_blockListPopup.DataModel = _blockListDataModel;
		}

		protected override async void OnStart()
		{
			// Subscribed before any row exists, so every row's remove action reaches OnRemoveUser;
			// OnStop unsubscribes.
			_blockListDataModel.RemoveUser += OnRemoveUser;
			// Not awaited yet, so the fetch runs while the popup opens; awaiting it at the end
			// delays Complete until this task is done.
			var showTask = _showPopupCommand.ShowPopupAsync(this, _blockListPopup, ShowingBehaviors.DefaultNoTapOutside);
			OperationResult<Models.BlockedUserModel[]> getResult;
			using (_blockListPopup.Loading())
			{
				using (var errorViewContext = ViewContext.CreateChild())
				{
					// The error text id handed to the strategy depends only on the popup mode.
					var errorTextId = RequestParameters.PopupMode == Views.BlockListPopupMode.Block
						? 17006
						: 17007;
					getResult = await _executionStrategyBuilderFactory()
						.ShowConnectionLostPopupAndRetryIfNoInternet(errorViewContext, StopToken)
						.ForSilentRequest(errorTextId, null)
						.Build<Models.BlockedUserModel[]>()
						.ExecuteAsync(RequestParameters.GetBlockList, StopToken);
				}
			}
			// A cancelled fetch and an empty list both lead to the empty-state view.
			if (getResult.IsCancelled || getResult.Result.Length == 0)
			{
				_blockListPopup.ShowResume();
			}
			else
			{
				_blockListDataModel.Initialize(getResult.Result);
			}
			await showTask;
			Complete(Monosyne.Unit.Nothing);
		}

		protected override void OnStop()
		{
			_blockListDataModel.RemoveUser -= OnRemoveUser;
		}

		protected override void OnDispose()
		{
			_blockListPopup.Dispose();
		}

		/// <summary>
		/// The row is removed, and the empty state shown if it was the last one, before the unblock
		/// request is sent.
		/// </summary>
		private async void OnRemoveUser(BlockedUserViewModel blockedUserViewModel)
		{
			_blockListDataModel.RemoveItem(blockedUserViewModel);
			if (_blockListDataModel.RowsCount == 0)
			{
				_blockListPopup.ShowResume();
			}
			using (var errorViewContext = ViewContext.CreateChild())
			{
				var errorTextId = RequestParameters.PopupMode == Views.BlockListPopupMode.Block
					? 17002
					: 17004;
				await _executionStrategyBuilderFactory()
					.ShowConnectionLostPopupAndRetryIfNoInternet(errorViewContext, StopToken)
					.ForSilentRequest(errorTextId, null)
					.Build<Models.BlockedUserModel[]>()
					.ExecuteAsync(() => RequestParameters.Unblock(blockedUserViewModel.Model.UserId), StopToken);
			}
		}
	}
}
