/*
 * Creates a selection round controller of type TRound and adds it under the given parent. The work
 * is delegated to the create-controller command. That command receives the round parameters and a
 * setup callback that assigns the canvas, and the task it returns is passed straight back. TPick
 * appears only in the constraint on TRound.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Utils;
using BB.Slots.Features.SelectionGames.Controllers;
using BB.Slots.Features.SelectionGames.Models;
using BB.Slots.Features.SelectionGames.Views;
using Core;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.SelectionGames.Services
{
	internal class DefaultSelectionRoundFactory : ISelectionRoundFactory
	{
		private readonly ICreateControllerCommand _createControllerCommand;

		public DefaultSelectionRoundFactory(ICreateControllerCommand createControllerCommand)
		{
			_createControllerCommand = createControllerCommand;
		}

		public Task<OperationResult<SelectionRoundResultBase>> CreateAndRunAsync<TRound, TView, TModel, TPick>(
			BB.Controllers.ControllerBase parent,
			ContainerNode canvas,
			SelectionRoundParams<TView, TModel> parameters)
			where TRound : SelectionRoundController<TView, TModel, TPick>
			where TView : ISelectionRoundView
			where TModel : ISelectionRoundModel
			where TPick : ISelectionPickModel
		{
			return _createControllerCommand
				.CreateAndAddControllerAsync<TRound, SelectionRoundParams<TView, TModel>, SelectionRoundResultBase>(
					parent, parameters, r => r.SetCanvas(canvas));
		}
	}
}
