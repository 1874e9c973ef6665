/*
 * Opens the passport controller on a chosen tab under a parent controller and waits for it to
 * finish. When a result comes back, it pushes changes to the server. A flag update is sent only if
 * the profile flag changed, and an equipment update is always sent with the returned dauber,
 * dauber color and avatar frame ids. Both run as async void calls tied to the parent controller's
 * stop token, so ExecuteAsync returns without waiting for them.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Inventory;
using BB.Features.Passport.Controllers;
using BB.Features.Passport.Tabs;
using BB.Features.Communication.User;
using Core;
using BB.Features.Communication;

namespace BB.Features.Passport.Commands
{
	public class OpenPassportCommand : IOpenPassportCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly GameSession _gameSession;
		private readonly IUserApi _userApi;
		private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
		private readonly IUpdateEquipmentCommand _updateEquipmentCommand;

		public OpenPassportCommand(ICreateControllerCommand createControllerCommand, GameSession gameSession,
			IUserApi userApi, Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory, IUpdateEquipmentCommand updateEquipmentCommand)
		{
			_createControllerCommand = createControllerCommand;
			_gameSession = gameSession;
			_userApi = userApi;
			_executionStrategyBuilderFactory = executionStrategyBuilderFactory;
			_updateEquipmentCommand = updateEquipmentCommand;
		}

		public async Task ExecuteAsync(ControllerBase controller, PassportTab initialTab, IViewContext viewContext = null)
		{
			// None is rejected before any controller is created.
			if (initialTab == PassportTab.None)
			{
				throw new System.InvalidOperationException();
			}

			var parameters =
				new PassportController.Parameters
				{
					InitialTab = initialTab
				};

			var passportOperation = await _createControllerCommand.CreateAndAddControllerAsync
				<PassportController, PassportController.Parameters, PassportController.Result>(
					controller, parameters, viewContext: viewContext);
			

			// A cancelled passport skips both server updates.
			if (passportOperation.IsCancelled)
			{
				return;
			}

			PassportController.Result result = passportOperation.Result;
			var token = controller.StopToken;
			// Neither call is awaited; stopping the parent controller cancels them through the
			// token.
			UpdateFlag(result.Flag, token);
			UpdateEquipment(result, token);
		}

		private async void UpdateEquipment(PassportController.Result result, System.Threading.CancellationToken token)
		{
			await _updateEquipmentCommand.ExecuteAsync(result.DauberId, result.DauberColorId, result.AvatarFrameId, token);
		}

		/// <summary>
		/// oldFlag is the flag the passport reported; the session profile holds the current one.
		/// Equal values mean nothing changed, so no request is sent.
		/// </summary>
		private async void UpdateFlag(string oldFlag, System.Threading.CancellationToken cancellationToken)
		{
			if (_gameSession.UserProfile.Flag == oldFlag)
			{
				return;
			}

			// A new execution strategy is built per call, configured as a silent request under the
			// OpenPassportUpdateFlag error code.
			await _executionStrategyBuilderFactory()
				.ForSilentRequest(ErrorCode.OpenPassportUpdateFlag)
				.Build()
				.ExecuteAsync(() => _userApi.SetFlagAsync(_gameSession.UserProfile.Flag), cancellationToken);
		}
	}
}
