/*
 * Picks the room tip controller for a chef tip model by its runtime type, then creates it under
 * the given controller on the given canvas and returns the tip's result as an operation result.
 * Dish tips are checked by the validator first, and an invalid one is sent to the error handler
 * instead of being shown. Unknown model types and rejected dish tips both get a new, empty
 * OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Utils;
using Monosyne.Scene.V3;
using Core;

namespace BB.Bingo.RoomModules.Chef.Tips
{
	internal class ShowChefRoomTipCommand : IShowChefTipCommand
	{
		private readonly IChefTipModelValidator _modelValidator;
		private readonly IErrorHandler _errorHandler;
		private readonly ICreateControllerCommand _createControllerCommand;

		public ShowChefRoomTipCommand(IChefTipModelValidator modelValidator, IErrorHandler errorHandler, ICreateControllerCommand createControllerCommand)
		{
			_modelValidator = modelValidator;
			_errorHandler = errorHandler;
			_createControllerCommand = createControllerCommand;
		}

		public Task<IOperationResult<ChefTipControllerResultBase>> ExecuteAsync(ControllerBase controller, ContainerNode canvas, ChefExternalTipModel tipModel, CancellationToken token)
		{
			// The first matching case wins, so if one model type derives from another, the derived
			// case must come before its base.
			switch (tipModel)
			{
				case ChefDishExternalTipModel dishTipModel:
				{
					return ShowDishTipAsync(controller, canvas, dishTipModel, token);
				}
				case ChefGardenExternalTipModel gardenTipModel:
				{
					return ShowTipAsync<ChefRoomGardenTipController, ChefGardenExternalTipModel>(controller, canvas, gardenTipModel, token);
				}
				case ChefMissionCoolOffExternalTipModel missionCoolOffTipModel:
				{
					return ShowTipAsync<ChefRoomMissionCoolOffTipController, ChefMissionCoolOffExternalTipModel>(controller, canvas, missionCoolOffTipModel, token);
				}
				case ChefMissionProgressionExternalTipModel missionProgressionTipModel:
				{
					return ShowTipAsync<ChefRoomMissionProgressionTipController, ChefMissionProgressionExternalTipModel>(controller, canvas, missionProgressionTipModel, token);
				}
				case ChefMissionStartedExternalTipModel missionStartedTipModel:
				{
					return ShowTipAsync<ChefRoomMissionStartedTipController, ChefMissionStartedExternalTipModel>(controller, canvas, missionStartedTipModel, token);
				}
				case ChefMissionProgressionReadyToCollectExternalTipModel missionProgressionReadyToCollectTipModel:
				{
					return ShowTipAsync<ChefRoomMissionProgressionReadyToCollectTipController, ChefMissionProgressionReadyToCollectExternalTipModel>(controller, canvas, missionProgressionReadyToCollectTipModel, token);
				}
				case ChefMissionReadyToCollectExternalTipModel missionReadyToCollectTipModel:
				{
					return ShowTipAsync<ChefRoomMissionReadyToCollectTipController, ChefMissionReadyToCollectExternalTipModel>(controller, canvas, missionReadyToCollectTipModel, token);
				}
				case ChefMissionNewBasketChaseExternalTipModel missionNewBasketChaseTipModel:
				{
					return ShowTipAsync<ChefRoomMissionNewBasketChaseTipController, ChefMissionNewBasketChaseExternalTipModel>(controller, canvas, missionNewBasketChaseTipModel, token);
				}
				default:
				{
					// Unmatched models, including a null tipModel, end up here without any
					// controller being created.
					return Task.FromResult(new OperationResult<ChefTipControllerResultBase>()).AsInterfaceAsync();
				}
			}
		}

		/// <summary>
		/// Dish tips are the only type sent through the validator; every other type is shown
		/// without checks.
		/// </summary>
		private Task<IOperationResult<ChefTipControllerResultBase>> ShowDishTipAsync(ControllerBase controller, ContainerNode canvas, ChefDishExternalTipModel tipModel, CancellationToken token)
		{
			var validationResult = _modelValidator.Validate(tipModel);
			if (validationResult.IsValid)
			{
				return ShowTipAsync<ChefRoomDishTipController, ChefDishExternalTipModel>(controller, canvas, tipModel, token);
			}
			
			// The failure is reported rather than thrown, so the caller still gets a completed
			// task; the error carries the validator's message and context.
			_errorHandler.Handle(new ReportableError(2206, validationResult.ErrorMessage, null)
				.WithErrorContext(validationResult.ErrorContext));
				
			return Task.FromResult(new OperationResult<ChefTipControllerResultBase>()).AsInterfaceAsync();
		}

		/// <summary>
		/// The constraint on TController lets every tip controller type share
		/// ChefTipControllerResultBase as its result type.
		/// </summary>
		private Task<IOperationResult<ChefTipControllerResultBase>> ShowTipAsync<TController, TModel>(ControllerBase controller, ContainerNode canvas, TModel tipModel, CancellationToken token)
			where TController : ControllerWithResultBase<ChefTipControllerResultBase>
			where TModel : ChefExternalTipModel
		{
			// The new controller gets tipModel as its model and shares the parent's own
			// ViewContext rather than a child one.
			return _createControllerCommand.CreateAndAddControllerAsync<TController, TModel, ChefTipControllerResultBase>(controller, tipModel, null, null, controller.ViewContext, canvas, null, token).AsInterfaceAsync();
		}
	}
}
