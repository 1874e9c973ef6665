/*
 * Applies a new roll count from a step action in three places, in order: the dice dispatcher under
 * the facade's current dice id, the stored minigame data, and the roll button label. All of the
 * work is synchronous, so the returned task is already complete.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.MonosyneExt;

namespace BB.Features.Dice.Common.Actions.UpdateRolls
{
	internal class UpdateRollsStepActionHandler : IUpdateRollsStepActionHandler
	{
		#region Private fields

		private readonly IDiceMinigameDataUpdater _dataUpdater;
		private readonly IDiceMinigameDataFacade _diceMinigameDataFacade;
		private readonly IDiceDispatcher _diceDispatcher;

		#endregion

		#region Constructor

		public UpdateRollsStepActionHandler(IDiceMinigameDataUpdater dataUpdater,
		                                    IDiceMinigameDataFacade diceMinigameDataFacade,
		                                    IDiceDispatcher diceDispatcher)
		{
			_dataUpdater = dataUpdater;
			_diceMinigameDataFacade = diceMinigameDataFacade;
			_diceDispatcher = diceDispatcher;
		}

		#endregion

		#region Interface implementation

		public Task HandleAsync(UpdateRollsStepActionModel actionModel,
		                        IMinigameView minigameView,
		                        ControllerBase controller,
		                        IViewContext viewContext,
		                        CancellationToken token)
		{
			// The dispatcher is given the facade's DiceId together with the count, so the update
			// is tied to the dice game the facade holds at this moment.
			_diceDispatcher.UpdateRollsCount(_diceMinigameDataFacade.DiceId, actionModel.Rolls);

			_dataUpdater.SetRolls(actionModel.Rolls);
			// The label text comes from ToCommaSeparatedString, and this handler always passes
			// true as the second argument.
			minigameView.RollButton.SetRollsCount(actionModel.Rolls.ToCommaSeparatedString(), true);

			return Task.CompletedTask;
		}

		#endregion
	}
}
